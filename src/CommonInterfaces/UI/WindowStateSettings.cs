/*
 * Holds a window's size and top-left position, as saved to XML and read back by
 * WindowStateSettingsHelper.
 */
using System.Windows;
using Tallenex.CommonInterfaces.Repositories;
using Tallenex.CommonInterfaces.Repositories.Interfaces;
using Tallenex.Utilities;
using Tallenex.CommonInterfaces.XMLClasses.Implemantations;
using Tallenex.CommonInterfaces.Utils;
using System.Windows.Controls;

namespace Tallenex.CommonInterfaces.UI
{
    public class WindowStateSettings
    {
        public Size WindowSize { get; set; }
        public Point WindowLocation { get; set; }
    }
}
