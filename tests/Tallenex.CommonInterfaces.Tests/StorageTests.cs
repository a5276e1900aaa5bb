/*
 * Runs the XML storage classes against real files in a fresh temporary folder and checks both what
 * they return and what they leave on disk. A small local factory supplies default values and
 * per-file readers. The single-file repository is tested for saving, deleting, defaults in each
 * mode, and its load and save hooks. Both directory repositories run through the same test, and
 * separate tests cover the folder scanner, the reader that falls back to other files, and the
 * reader that rewrites one element of a larger document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Tallenex.CommonInterfaces.Repositories;
using Tallenex.CommonInterfaces.Repositories.Interfaces;
using Tallenex.CommonInterfaces.UI;
using Tallenex.CommonInterfaces.XMLClasses.Implemantations;
using Tallenex.CommonInterfaces.XMLClasses.Interfaces;
using Tallenex.Repository.Repositories.Implementations;
using Xunit;

namespace Tallenex.CommonInterfaces.Tests
{
    /// <summary>
    /// Inheriting TempFolder makes Root and PathOf point at a folder that belongs to this test
    /// alone.
    /// </summary>
    public class StorageTests : TempFolder
    {
        /// <summary>
        /// The caller's side of IFactory: builds values with the function it is given.
        /// </summary>
        private class FuncFactory<T, THelper> : IFactory<T>, IFactory<T, THelper>
        {
            /// <summary>
            /// One function serves both Construct overloads; the parameterless one passes
            /// default(THelper), so a function that reads its argument only works through
            /// Construct(helper).
            /// </summary>
            private readonly Func<THelper, T> _construct;
            public FuncFactory(Func<THelper, T> construct) { _construct = construct; }
            public T Construct() { return _construct(default(THelper)); }
            public T Construct(THelper helper) { return _construct(helper); }
        }

        /// <summary>
        /// Ignores the helper argument and builds Name "default", Count 1, so an assertion can tell
        /// a default from a saved value.
        /// </summary>
        private static FuncFactory<Settings, string> Defaults()
        {
            return new FuncFactory<Settings, string>(_ => new Settings { Name = "default", Count = 1 });
        }

        /// <summary>
        /// The reader points at the same path as the repository; leaving defaults null means there
        /// is no default value to fall back on.
        /// </summary>
        private static XmlFileRepository<Settings> FileRepository(string path, IFactory<Settings> defaults = null)
        {
            return new XmlFileRepository<Settings>(path, new XmlFullReader<Settings>(path), defaults);
        }

        [Fact]
        public void XmlFileRepository_SavesLoadsAndDeletes()
        {
            // The "new folder" subfolder does not exist yet, so the Save below only passes if the
            // repository creates the directory.
            string path = PathOf(Path.Combine("new folder", "settings.xml"));
            var repository = FileRepository(path);

            // With no file and no defaults factory, Load gives null.
            Assert.Null(repository.Load());
            Assert.True(repository.Save(new Settings { Name = "saved", Count = 7 }));
            // A second repository instance reads from disk, so the assertions cannot be met by
            // state kept in the first instance.
            Settings loaded = FileRepository(path).Load();
            Assert.Equal("saved", loaded.Name);
            Assert.Equal(7, loaded.Count);

            // Delete gives true when it removes the file and false when there is no file left to
            // remove.
            Assert.True(repository.Delete());
            Assert.False(File.Exists(path));
            Assert.False(repository.Delete());
        }

        [Fact]
        public void XmlFileRepository_WritesDefaultsOnFirstLoad_ButNotInReadMode()
        {
            string readPath = PathOf("read.xml");
            var readOnly = FileRepository(readPath, Defaults());
            // In Read mode, Load still returns the default, but Save reports true without creating
            // the file, as the next three lines check.
            readOnly.Mode = RepositoryMode.Read;
            Assert.Equal("default", readOnly.Load().Name);
            Assert.True(readOnly.Save(new Settings()));
            Assert.False(File.Exists(readPath));

            string path = PathOf("settings.xml");
            // In the default mode, the first Load with defaults writes them to the file, so a
            // second repository with no defaults still reads "default".
            Assert.Equal("default", FileRepository(path, Defaults()).Load().Name);
            Assert.Equal("default", FileRepository(path).Load().Name);
        }

        [Fact]
        public void XmlFileRepository_RunsLoadAndSaveProcessingFunctions()
        {
            string path = PathOf("settings.xml");
            // The fourth argument runs on load and the fifth on save. Tracing it: the saved file
            // holds Name "ABC" and Count 1, so a hook-free reader sees "ABC"; this repository's
            // own Load then adds 100 to give 101. Swapping the two hooks would leave "abc" in the
            // file.
            var repository = new XmlFileRepository<Settings>(path, new XmlFullReader<Settings>(path), null,
                s => { s.Count += 100; return s; },
                s => { s.Name = s.Name.ToUpper(); return s; });

            repository.Save(new Settings { Name = "abc", Count = 1 });
            Assert.Equal("ABC", FileRepository(path).Load().Name);
            Assert.Equal(101, repository.Load().Count);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void XmlDirectoryRepository_SavesLoadsListsAndDeletesByName(bool commonInterfacesClass)
        {
            // The directory repository hands each file path to this factory and gets an
            // XmlFullReader for that file.
            var readers = new FuncFactory<IXmlReader<Settings>, string>(path => new XmlFullReader<Settings>(path));
            // The same assertions run against both XmlDirectoryRepository classes through the
            // shared IDirectoryRepository interface.
            IDirectoryRepository<Settings> repository = commonInterfacesClass
                ? (IDirectoryRepository<Settings>)new CommonInterfaces.Repositories.XmlDirectoryRepository<Settings>(Root, readers, Defaults())
                : new Repository.Repositories.Implementations.XmlDirectoryRepository<Settings>(Root, readers, Defaults());

            // Save returns the full path, built as the name plus ".xml" under Root.
            Assert.Equal(PathOf("first.xml"), repository.Save("first", new Settings { Name = "one" }));
            repository.Save("second", new Settings { Name = "two" });
            // A file with a different root element sits in the same folder; GetAll on the next
            // lines must leave it out and give only "one" and "two".
            File.WriteAllText(PathOf("other.xml"), "<OtherSettings><Colour>red</Colour></OtherSettings>");

            Assert.Equal("two", repository.Load("second").Name);
            Assert.Equal(new[] { "one", "two" }, repository.GetAll().Select(s => s.Name).OrderBy(n => n));

            // Loading a name with no file returns the default and also writes third.xml, which is
            // why "default" appears in the final GetAll.
            Assert.Equal("default", repository.Load("third").Name);
            Assert.True(File.Exists(PathOf("third.xml")));

            Assert.True(repository.Delete("first"));
            Assert.False(repository.Delete("first"));
            Assert.Equal(new[] { "default", "two" }, repository.GetAll().Select(s => s.Name).OrderBy(n => n));
        }

        [Fact]
        public void SerializedTypeProvider_ReadsFolderSkippingOtherTypesAndExcludedNames()
        {
            // Two valid files, one cut-off document and one of another type: the provider's
            // listing must hold only "a" and "b".
            var repository = FileRepository(PathOf("a.xml"));
            repository.Save(new Settings { Name = "a" });
            FileRepository(PathOf("b.xml")).Save(new Settings { Name = "b" });
            File.WriteAllText(PathOf("broken.xml"), "<Settings><Name>");
            File.WriteAllText(PathOf("other.xml"), "<OtherSettings><Colour>red</Colour></OtherSettings>");

            var provider = new SerializedTypeProvider(Root);
            Assert.Equal(new[] { "a", "b" }, provider.GetObjectsFromPath<Settings>().Select(s => s.Name).OrderBy(n => n));
            // A folder that does not exist gives an empty sequence; Assert.Empty would fail on
            // null or on a thrown exception.
            Assert.Empty(new SerializedTypeProvider(PathOf("missing")).GetObjectsFromPath<Settings>());

            // Names are matched as bare file names such as "a.xml", not as full paths.
            provider.ExcludeNames = new List<string> { "a.xml" };
            var withPaths = provider.GetObjectsAndFileInfoFromPath<Settings>(true);
            Assert.Equal("b", Assert.Single(withPaths).Item.Name);
            Assert.Equal(PathOf("b.xml"), withPaths[0].FullPath);

            // The single-file lookup returns the item paired with its path, and gives null for a
            // broken or a missing file.
            var found = SerializedTypeProvider.GetObjectAndFileInfoFromFullPath<Settings>(PathOf("a.xml"));
            Assert.Equal("a", found.Item.Name);
            Assert.Equal(PathOf("a.xml"), found.FullPath);
            Assert.Null(SerializedTypeProvider.GetObjectAndFileInfoFromFullPath<Settings>(PathOf("broken.xml")));
            Assert.Null(SerializedTypeProvider.GetObjectAndFileInfoFromFullPath<Settings>(PathOf("missing.xml")));
        }

        [Fact]
        public void XmlFullReaderAdditionalReaders_FallsBackAndWritesTheFoundValue()
        {
            string fallbackPath = PathOf("old.xml");
            FileRepository(fallbackPath).Save(new Settings { Name = "old" });
            string ownPath = PathOf("own.xml");
            // The first fallback points at a missing file, so the value can only come from the
            // second one.
            var fallbacks = new List<IXmlReader<Settings>> { new XmlFullReader<Settings>(PathOf("missing.xml")), new XmlFullReader<Settings>(fallbackPath) };

            // With the third argument true, the value found in a fallback is also written to
            // ownPath, which the plain reader on the next line reads back.
            var reader = new XmlFullReaderAdditionalReaders<Settings>(ownPath, fallbacks, true, false);
            Assert.Equal("old", reader.DeserializeItem().Name);
            Assert.Equal("old", new XmlFullReader<Settings>(ownPath).DeserializeItem().Name);

            string notWritten = PathOf("not-written.xml");
            // With the third argument false, the fallback value is still returned, but no file is
            // created.
            Assert.Equal("old", new XmlFullReaderAdditionalReaders<Settings>(notWritten, fallbacks, false, false).DeserializeItem().Name);
            Assert.False(File.Exists(notWritten));
        }

        [Fact]
        public void XmlPartialReader_ReadsAndReplacesOneElement_KeepingTheRest()
        {
            string path = PathOf("document.xml");
            // The Settings element sits between two siblings, one with text and one with an
            // attribute, so the test can check that a rewrite leaves them alone.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Root>\n  <Before>kept</Before>\n  <Settings><Name>old</Name><Count>1</Count></Settings>\n  <After a=\"1\" />\n</Root>");

            var reader = new XmlPartialReader<Settings>(path, "Settings");
            Assert.Equal("old", reader.DeserializeItem().Name);
            // An element name that the document does not contain gives null.
            Assert.Null(new XmlPartialReader<Settings>(path, "Missing").DeserializeItem());

            Assert.True(reader.SerializeItem(new Settings { Name = "new", Count = 2 }));
            Settings read = reader.DeserializeItem();
            Assert.Equal("new", read.Name);
            Assert.Equal(2, read.Count);

            XElement root = XDocument.Load(path).Root;
            // Only the Settings element changes: sibling order, text and attributes stay as they
            // were.
            Assert.Equal(new[] { "Before", "Settings", "After" }, root.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("kept", root.Element("Before").Value);
            Assert.Equal("1", root.Element("After").Attribute("a").Value);
            // Exactly one file in the folder shows that SerializeItem leaves no extra file beside
            // the document.
            Assert.Single(Directory.GetFiles(Root));

            // The After element is never closed, so the document cannot be parsed; SerializeItem
            // must return false and leave the file byte-for-byte unchanged.
            string malformed = "<Root><Settings><Name>old</Name></Settings><After>";
            File.WriteAllText(path, malformed);
            Assert.False(reader.SerializeItem(new Settings { Name = "lost" }));
            Assert.Equal(malformed, File.ReadAllText(path));
        }

        [Fact]
        public void WindowStateSettings_RoundTripThroughXmlFileRepository()
        {
            string path = PathOf("window.xml");
            // WindowStateSettings holds System.Windows Size and Point values, and they must come
            // back equal after being saved as XML and loaded again.
            var repository = new XmlFileRepository<WindowStateSettings>(path, new XmlFullReader<WindowStateSettings>(path));
            repository.Save(new WindowStateSettings { WindowSize = new Size(640, 480), WindowLocation = new Point(10, 20) });

            WindowStateSettings loaded = repository.Load();
            Assert.Equal(new Size(640, 480), loaded.WindowSize);
            Assert.Equal(new Point(10, 20), loaded.WindowLocation);
        }
    }
}
