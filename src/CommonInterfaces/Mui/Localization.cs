using System.Resources;

namespace Tallenex.Pelvodor.Mui
{
    /// <summary>
    /// Texts of the library's messages, read from Localization.resx.
    /// </summary>
    public static class Localization
    {
        private static readonly ResourceManager _resourceManager = new ResourceManager(typeof(Localization));

        public static string GetString(string key)
        {
            return _resourceManager.GetString(key);
        }
    }
}
