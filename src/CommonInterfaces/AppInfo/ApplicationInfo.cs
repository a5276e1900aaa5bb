namespace Tallenex.AppInfo
{
    /// <summary>
    /// Who the program using this library is; that program sets it at its start.
    /// </summary>
    public static class ApplicationInfo
    {
        public static VendorInfoManager VendorInfoManager { get; set; }
        public static PlatformInformation PlatformInformation { get; set; }
    }

    public class VendorInfoManager
    {
        public string AppName { get; set; }

        public string GetAppNamePelvodor()
        {
            return AppName;
        }
    }

    public class PlatformInformation
    {
        public string Platform { get; set; }
        public string App { get; set; }
    }
}
