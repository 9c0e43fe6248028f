/*
 * Asks the user for one line of text in an owned window laid over the parent's client area, under
 * a header. The DevExpress editor is bound two-way to TextInput and updates on every change. After
 * ShowDialog returns true, the caller reads the typed text from TextInput. OK and Return return
 * true, and Cancel returns false.
 */
namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.DefaultInputDialog
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for DefaultInputDialog.xaml
    /// </summary>
    public partial class DefaultInputDialog : Window
    {
        /// <summary>
        /// Backs TextInput, which the editor writes on each change, so the value is current when
        /// Return closes the dialog.
        /// </summary>
        public static readonly DependencyProperty TextInputProperty = DependencyProperty.Register("TextInput", typeof(string), typeof(DefaultInputDialog));

        public DefaultInputDialog(Window parent, string header)
        {
            InitializeComponent();

            SetupDialog(parent);
            txtHeader.Text = header;
            textEditDetails.Focus();
            KeyDown += DefaultInputDialog_KeyDown;
        }

        private void DefaultInputDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return is handled here, and the Cancel button is not marked IsCancel, so Escape
            // does not close the dialog.
            if (e.Key == Key.Return)
            {
                DialogResult = true;
                Close();
            }
        }

        public string TextInput
        {
            get
            {
                return (string)GetValue(TextInputProperty);
            }

            set
            {
                SetValue(TextInputProperty, value);
            }
        }

        /// <summary>
        /// Sizes and positions the dialog so it covers the client area of the parent window.
        /// </summary>
        /// <param name="parent">The parent window.</param>
        private void SetupDialog(Window parent)
        {
            // Uses the same layout rule as the modal dialog: a 1024 by 768 parent with margin 8
            // and top offset 31 gets a window 1008 wide and 729 tall.
            var borderWidth = ((SystemParameters.MaximizedPrimaryScreenWidth - SystemParameters.FullPrimaryScreenWidth) / 2);
            var topOffset = borderWidth + SystemParameters.WindowCaptionHeight;

            Owner = parent;

            Width = parent.RenderSize.Width - (borderWidth * 2);
            Height = parent.RenderSize.Height - (topOffset + borderWidth);

            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = parent.Left + borderWidth;
            Top = parent.Top + topOffset;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnCancer_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog returns false even if text was typed.
            DialogResult = false;
            Close();
        }

        public MessageBoxImage MessageBoxImage
        {
            get
            {
                return (MessageBoxImage)GetValue(MessageBoxImageProperty);
            }

            set
            {
                SetValue(MessageBoxImageProperty, value);
            }
        }

        /// <summary>
        /// Defaults to MessageBoxImage.None when never set.
        /// </summary>
        public static readonly DependencyProperty MessageBoxImageProperty =
            DependencyProperty.Register("MessageBoxImage", typeof(MessageBoxImage), typeof(DefaultInputDialog), new UIPropertyMetadata(MessageBoxImage.None));
    }
}
