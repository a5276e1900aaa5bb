/*
 * Saves and restores a window's size and position in an XML file under the application data
 * folder. It also places windows around the mouse cursor. SetWindowStatePersister resolves the
 * file path, builds an XmlFileRepository backed by an XmlFullReader on that path, and creates a
 * helper for the window. The constructor applies any saved size and position at once and
 * subscribes to Closing, where the current Width, Height, Left and Top are written back. Load and
 * save errors are swallowed, so a missing or unreadable file leaves the window at its default
 * layout. SetFormLocationByMouse converts device pixels to device-independent units before
 * clamping the window to the working area of the screen under the cursor.
 */
using System.Windows;
using Tallenex.CommonInterfaces.BaseClasses;
using Tallenex.CommonInterfaces.Repositories;
using Tallenex.CommonInterfaces.Repositories.Interfaces;
using Tallenex.CommonInterfaces.Utils;
using Tallenex.CommonInterfaces.XMLClasses.Implemantations;
using Tallenex.Repository.Repositories.Implementations;

namespace Tallenex.CommonInterfaces.UI
{
    public class WindowStateSettingsHelper
    {
        IRepository<WindowStateSettings> _windowSettingsRep;
        Window _window;

        /// <summary>
        /// The helper instance stays alive through the Closing handler it attaches, so it need not
        /// be kept.
        /// </summary>
        public static void SetWindowStatePersister(string configName, Window window)
        {
            // Create window state preservation object
            var fullPath = ApplicationDataUtils.GetFileFullPath(configName, FileExistsAction.None);
            IRepository<WindowStateSettings> windowSettingsRep = ConstructRepository(fullPath);
            new WindowStateSettingsHelper(window, windowSettingsRep);
        }

        public WindowStateSettingsHelper(Window window, IRepository<WindowStateSettings> windowSettingsRep)
        {
            // With a null window nothing is applied or subscribed, and both fields stay null.
            if (window != null)
            {
                this._window = window;
                this._windowSettingsRep = windowSettingsRep;
                this.ApplySettings();
                this._window.Closing += form_Closing;
            }
        }

        public void ApplySettings()
        {
            try
            {
                WindowStateSettings windowStateSettings = this._windowSettingsRep.Load();
                // Size is a struct, so the null test only catches a null settings object from
                // Load; IsEmpty is true only for Size.Empty.
                if (windowStateSettings?.WindowSize != null && !windowStateSettings.WindowSize.IsEmpty)
                {
                    // Content-based sizing is turned off so that the stored width and height are
                    // used.
                    this._window.SizeToContent = SizeToContent.Manual;
                    this._window.Width = windowStateSettings.WindowSize.Width;
                    this._window.Height = windowStateSettings.WindowSize.Height;

                    // The window is centered when it would lie wholly left of or above the origin,
                    // or start beyond the virtual screen's width or height. For example, with
                    // width 800, X = -800 is centered and X = -799 is kept.
                    if (windowStateSettings.WindowLocation.X <= -windowStateSettings.WindowSize.Width || windowStateSettings.WindowLocation.Y <= -windowStateSettings.WindowSize.Height ||
                        SystemParameters.VirtualScreenWidth <= windowStateSettings.WindowLocation.X || SystemParameters.VirtualScreenHeight <= windowStateSettings.WindowLocation.Y)
                    {
                        _window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }
                    else
                    {
                        _window.WindowStartupLocation = WindowStartupLocation.Manual;
                        _window.Left = windowStateSettings.WindowLocation.X;
                        _window.Top = windowStateSettings.WindowLocation.Y;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the Width, Height, Left and Top the window has when closing starts; a save error
        /// is ignored and never cancels the close.
        /// </summary>
        public void form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (this._window != null)
                {
                    WindowStateSettings windowStateSettings = new WindowStateSettings()
                    {
                        WindowSize = new Size(this._window.Width, this._window.Height),
                        WindowLocation = new Point(this._window.Left, this._window.Top)
                    };

                    this._windowSettingsRep.Save(windowStateSettings);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The reader and the repository get the same path, so the file that is saved is the file
        /// that is loaded.
        /// </summary>
        public static IRepository<WindowStateSettings> ConstructRepository(string path)
        {
            var reader = new XmlFullReader<WindowStateSettings>(path);
            return new XmlFileRepository<WindowStateSettings>(path, reader);
        }
  
        /// <summary>
        /// Example at 150% DPI: the mouse at (1500, 900) becomes (1000, 600); a 400x300 window gets
        /// its corner at (800, 450). On a 1920x1040 working area (1280x693.33 units), the bottom
        /// 750 overflows, so Top becomes (int)(693.33 - 300) = 393.
        /// </summary>
        public static void SetFormLocationByMouse(Window window)
        {
            // The mouse and the screens are in device pixels, the window in device-independent
            // units, so both are scaled by the window's DPI first.
            DpiScale dpi = System.Windows.Media.VisualTreeHelper.GetDpi(window);
            System.Drawing.Point mouse = System.Windows.Forms.Control.MousePosition;
            System.Drawing.Point startingPosition = CalcUpperCornerFromCenterPoint(new System.Drawing.Point((int)(mouse.X / dpi.DpiScaleX), (int)(mouse.Y / dpi.DpiScaleY)), new System.Drawing.Size((int)window.Width, (int)window.Height));
            var screen = System.Windows.Forms.Screen.FromPoint(mouse);
            var workingArea = new Rect(screen.WorkingArea.X / dpi.DpiScaleX, screen.WorkingArea.Y / dpi.DpiScaleY, screen.WorkingArea.Width / dpi.DpiScaleX, screen.WorkingArea.Height / dpi.DpiScaleY);
            // Limits are the working area's own edges, so screens not at the origin are kept.
            if (startingPosition.X < workingArea.Left)
            {
                startingPosition = new System.Drawing.Point((int)workingArea.Left, startingPosition.Y);
            }
            else if (startingPosition.X + window.Width > workingArea.Right)
            {
                startingPosition = new System.Drawing.Point((int)(workingArea.Right - window.Width), startingPosition.Y);
            }
            if (startingPosition.Y < workingArea.Top)
            {
                startingPosition = new System.Drawing.Point(startingPosition.X, (int)workingArea.Top);
            }
            else if (startingPosition.Y + window.Height > workingArea.Bottom)
            {
                startingPosition = new System.Drawing.Point(startingPosition.X, (int)(workingArea.Bottom - window.Height));
            }

            window.Left = startingPosition.X;
            window.Top = startingPosition.Y;
        }

        /// <summary>
        /// Integer halves are used, so a 401-wide window is shifted 200 left of the center.
        /// </summary>
        public static System.Drawing.Point CalcUpperCornerFromCenterPoint(System.Drawing.Point center, System.Drawing.Size size)
        {
            return new System.Drawing.Point(center.X - size.Width / 2, center.Y - size.Height / 2);
        }

    }
}
