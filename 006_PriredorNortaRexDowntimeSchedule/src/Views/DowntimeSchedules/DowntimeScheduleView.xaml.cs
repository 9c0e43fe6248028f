/*
 * Hosts the schedule editor dialog; its constructor and handlers set the display culture, close
 * the window on a button click, and select all of a TextBox's text when it gets focus.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Priredor.NortaRex.Client.Common.Themes;


namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules
{
    public partial class DowntimeScheduleView : DialogWindow
    {
        public DowntimeScheduleView()
        {
            // WPF formats bindings as en-US unless Language is set, so this runs before
            // InitializeComponent and the elements built there inherit the current culture.
            Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void UIElement_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is TextBox senderTextBox)
                senderTextBox.SelectAll();
        }

        /// <summary>
        /// Handles a mouse click into the box as well as keyboard focus, so a click also ends with
        /// all of the text selected.
        /// </summary>
        private void UIElement_OnGotMouseCapture(object sender, MouseEventArgs e)
        {
            if (sender is TextBox senderTextBox)
                senderTextBox.SelectAll();
        }
    }
}
