using System;
using Tallenex.AppInfo;
using Tallenex.CommonInterfaces.Utils;
using Tallenex.CommonInterfaces.XMLClasses.Implemantations;
using Tallenex.Repository.Repositories.Implementations;

namespace SettingsExample
{
    public class ExampleSettings
    {
        public string UserName { get; set; }
        public string Theme { get; set; }
    }

    /// <summary>
    /// Saves the settings given on the command line under the application-data folder, then reads
    /// them back. Usage: SettingsExample.exe userName theme
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: SettingsExample.exe userName theme");
                return 1;
            }

            // The program tells the library who it is before asking for a path.
            ApplicationInfo.VendorInfoManager = new VendorInfoManager { AppName = "SettingsExample" };
            ApplicationInfo.PlatformInformation = new PlatformInformation { Platform = "Console", App = "Example" };

            string path = ApplicationDataUtils.GetFileFullPath("settings.xml", FileExistsAction.None);
            var repository = new XmlFileRepository<ExampleSettings>(path, new XmlFullReader<ExampleSettings>(path));
            if (!repository.Save(new ExampleSettings { UserName = args[0], Theme = args[1] }))
            {
                Console.Error.WriteLine("could not save " + path);
                return 1;
            }

            ExampleSettings read = repository.Load();
            Console.WriteLine("file: " + path);
            Console.WriteLine("read back: UserName=" + read.UserName + ", Theme=" + read.Theme);
            return 0;
        }
    }
}
