/*
 * Modal WPF dialog that asks for one text value and accepts it only after validation. A caller
 * sets ReservedNames and CheckIsValidFileName, then calls ShowDialog(title, displayText,
 * initialValue), which fills the title, label and text box and shows the window. OK checks the
 * trimmed text against the reserved names and, when asked, against file-name rules, and closes
 * with DialogResult true only if both checks pass; Cancel closes with false. UserValue returns the
 * text as typed, untrimmed. When built with setLocationByMouse, the window is placed around the
 * mouse cursor once it has loaded.
 */
using System.Windows;
using Tallenex.CommonInterfaces.Utils;
using Tallenex.Utilities;
using System.Collections.Generic;
using System.Linq;
using Tallenex.Pelvodor.Mui;
using Localization = Tallenex.Pelvodor.Mui.Localization;

namespace Tallenex.CommonInterfaces.UI
{
    public partial class GetValue : Window
    {
        private bool _setLocationByMouse;
        private List<string> _reservedNames = null;

        public List<string> ReservedNames
        {
            get { return _reservedNames; }
            set { _reservedNames = value; }
        }

        public string UserValue
        {
            get { return tbValue.Text; }
        }

        public bool CheckIsValidFileName { get; set; }

        public GetValue(bool setLocationByMouse = false)
        {
            _setLocationByMouse = setLocationByMouse;
            InitializeComponent();
            if (setLocationByMouse)
            {
                this.Loaded += OnLoaded;
                this.WindowStartupLocation = WindowStartupLocation.Manual; 
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_setLocationByMouse)
            {
                WindowStateSettingsHelper.SetFormLocationByMouse(this); 
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(_reservedNames))
            {
                // The match is exact and case-sensitive on the trimmed entry, so " Name " is
                // rejected when "Name" is reserved.
                if (_reservedNames.Any(x => x == tbValue.Text.Trim()))
                {
                    MessageBox.Show(Localization.GetString("messageEnterUniqueName"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    // Returning without setting DialogResult keeps the dialog open for another
                    // try.
                    e.Handled = false;
                    return;
                }
            }
            if (CheckIsValidFileName)
            {
                // IsFileNameValid shows its own message on failure, so none is shown here.
                if (!FileNameUtils.IsFileNameValid(tbValue.Text.Trim(), true))
                {
                    e.Handled = false;
                    return;
                }
            }
            DialogResult = true;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        public bool? ShowDialog(string title, string displayText, string initialValue)
        {
            Title = title;
            labelValue.Content = displayText;
            tbValue.Text = initialValue;
            return base.ShowDialog();
        }
    }
}
