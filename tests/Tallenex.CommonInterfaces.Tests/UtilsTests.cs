/*
 * Tests the helper utilities against known inputs. Some cases are pure string functions: letter
 * numbering, HTML decoding, file-name cleanup and formatting of localized messages. Others work in
 * the temporary folder: directory copy, rename and delete. One test redirects the application-data
 * folder into that temporary folder and checks how the path helper handles a file that already
 * exists. Another checks how a view model stores validation errors by field.
 */
using System;
using System.IO;
using Tallenex.AppInfo;
using Tallenex.CommonInterfaces.BaseClasses;
using Tallenex.CommonInterfaces.Utils;
using Tallenex.Pelvodor.Mui;
using Xunit;

namespace Tallenex.CommonInterfaces.Tests
{
    public class UtilsTests : TempFolder
    {
        [Fact]
        public void StringUtils_NumberToLetter_IsBijectiveBase26_AndDecodeStringDecodesHtml()
        {
            // Letters count in bijective base 26: 26 is "Z", and 27 = 1×26 + 1 becomes "AA".
            Assert.Equal("Z", StringUtils.NumberToLetter(26));
            Assert.Equal("AA", StringUtils.NumberToLetter(27));
            Assert.Equal("z", StringUtils.NumberToLetterLower(26));
            Assert.Equal("aa", StringUtils.NumberToLetterLower(27));
            // Zero has no letter form and gives an empty string.
            Assert.Equal("", StringUtils.NumberToLetter(0));
            Assert.Equal("a & <b>", StringUtils.DecodeString("a &amp; &lt;b&gt;"));
        }

        [Fact]
        public void InputOutputUtilities_CopyRenameDeleteAndFileExists()
        {
            string source = PathOf("source");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "a");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");

            string copy = PathOf("copy");
            InputOutputUtilities.CopyDirectoryAndSubDirectories(source, copy);
            Assert.Equal("b", File.ReadAllText(Path.Combine(copy, "sub", "b.txt")));
            Assert.True(File.Exists(Path.Combine(copy, "a.txt")));

            string renamed = PathOf("renamed");
            InputOutputUtilities.RenameDirectory(copy, renamed);
            Assert.False(Directory.Exists(copy));
            Assert.True(File.Exists(Path.Combine(renamed, "a.txt")));

            InputOutputUtilities.DeleteDirectory(renamed);
            Assert.False(Directory.Exists(renamed));

            File.WriteAllText(PathOf("x&y.txt"), "");
            // The name is HTML-decoded before the check, so "x&amp;y.txt" finds the file
            // "x&y.txt".
            Assert.True(InputOutputUtilities.FileExists(PathOf("x&amp;y.txt")));
            Assert.False(InputOutputUtilities.FileExists(PathOf("missing.txt")));
            // For a folder that does not exist, the result is null rather than an empty array.
            Assert.Null(InputOutputUtilities.GetFilesFiltered(PathOf("missing"), "*.*"));
        }

        [Fact]
        public void FileNameUtils_PrepareAndFixFileName()
        {
            // PrepareFileName removes angle brackets, FixFileNameValid replaces '/' with '_', and
            // a null name stays null.
            Assert.Equal("name", FileNameUtils.PrepareFileName("<name>"));
            Assert.Equal("a_b", FileNameUtils.FixFileNameValid("a/b"));
            Assert.Null(FileNameUtils.FixFileNameValid(null));
        }

        [Fact]
        public void Localization_GivesEachMessageWithTheCallersArguments()
        {
            // The placeholders in each message must accept the caller's arguments; the second
            // message takes two.
            Assert.Contains("x, y", string.Format(Localization.GetString("globalMessageFileNameIsNotValid"), "x, y"));
            string invalid = string.Format(Localization.GetString("globalMessageFileNamesAreInvalid"), "\"a\", \"b\"", "x, y");
            Assert.Contains("\"a\", \"b\"", invalid);
            Assert.Contains("x, y", invalid);
            Assert.False(string.IsNullOrEmpty(Localization.GetString("messageEnterUniqueName")));
        }

        [Fact]
        public void ApplicationDataUtils_GetFileFullPath_HandlesAnExistingFileByAction()
        {
            // On Unix, .NET takes the ApplicationData folder from XDG_CONFIG_HOME; the next line
            // confirms that the redirect took effect before anything is written.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Root);
            Assert.Equal(Root, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            ApplicationInfo.VendorInfoManager = new VendorInfoManager { AppName = "TestApp" };
            ApplicationInfo.PlatformInformation = new PlatformInformation { Platform = "TestPlatform", App = "Tool" };
            // The expected folder nests the app name, platform and app values set on
            // ApplicationInfo, and GetFileFullPath must create it.
            string folder = Path.Combine(Root, "TestApp", "TestPlatform", "Tool");

            string path = ApplicationDataUtils.GetFileFullPath("<name>.ext", FileExistsAction.None);
            Assert.Equal(Path.Combine(folder, "name.ext"), path);
            Assert.True(Directory.Exists(folder));

            File.WriteAllText(path, "");
            // With FileExistsAction.None, an existing file does not change the path.
            Assert.Equal(path, ApplicationDataUtils.GetFileFullPath("name.ext", FileExistsAction.None));
            // AddIndex puts the first free number before the extension: name1, then name2 once
            // name1 exists.
            Assert.Equal(Path.Combine(folder, "name1.ext"), ApplicationDataUtils.GetFileFullPath("name.ext", FileExistsAction.AddIndex));
            File.WriteAllText(Path.Combine(folder, "name1.ext"), "");
            Assert.Equal(Path.Combine(folder, "name2.ext"), ApplicationDataUtils.GetFileFullPath("name.ext", FileExistsAction.AddIndex));

            // Delete removes the existing file and returns the original path.
            Assert.Equal(path, ApplicationDataUtils.GetFileFullPath("name.ext", FileExistsAction.Delete));
            Assert.False(File.Exists(path));
            File.WriteAllText(path, "");
            // Here the existing file can be removed, so DeleteOrAddIndex deletes it and returns
            // the original path without adding an index.
            Assert.Equal(path, ApplicationDataUtils.GetFileFullPath("name.ext", FileExistsAction.DeleteOrAddIndex));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void ViewModelBaseWithUIValidation_KeepsOneMessagePerField()
        {
            var viewModel = new ViewModelBaseWithUIValidation();
            viewModel.AddUIValidationError("Name", "required");
            // A second error for the same field replaces the first, so there is one message per
            // field.
            viewModel.AddUIValidationError("Name", "too long");
            viewModel.AddUIValidationError("Count", "not a number");
            Assert.Equal("too long", viewModel.UIValidationErrors["Name"]);
            Assert.Equal(2, viewModel.UIValidationErrors.Count);

            viewModel.RemoveUIValidationError("Name");
            Assert.False(viewModel.UIValidationErrors.ContainsKey("Name"));
            Assert.Single(viewModel.UIValidationErrors);
        }
    }
}
