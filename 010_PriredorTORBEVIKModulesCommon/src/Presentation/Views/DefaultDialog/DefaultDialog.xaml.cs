/*
 * Shows a message dialog laid over its parent window with an icon, a header line and a read-only
 * details box. Both constructors size and place the window through SetupDialog and set the
 * MessageBoxImage dependency property. The exception constructor also makes a DialogObject holding
 * a bitmap the data context of the grid. MessageBoxImageConverter turns a MessageBoxImage into an
 * image source of one of the module's resource bitmaps.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Priredor.TORBEVIK.Modules.Common.Properties;

namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.DefaultDialog
{
    /// <summary>
    /// Custom MessageBox for TORBEVIK.
    /// </summary>
    public partial class DefaultDialog : Window
    {
        // Using a DependencyProperty as the backing store for Image.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MessageBoxImageProperty =
            DependencyProperty.Register("MessageBoxImage", typeof(MessageBoxImage), typeof(DefaultDialog), new UIPropertyMetadata(MessageBoxImage.None));

        public MessageBoxImage MessageBoxImage
        {
            get { return (MessageBoxImage)GetValue(MessageBoxImageProperty); }
            set { SetValue(MessageBoxImageProperty, value); }
        }

        /// <summary>
        /// Wrapper for a standard Internal Error occured message to the user
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="ex"></param>
        /// <param name="header"></param>
        public DefaultDialog(Window parent, Exception ex, string header)
        {
            InitializeComponent();

            // SetupDialog reads the parent's size and position, so a null parent throws. A parent
            // that has not been rendered yet has a zero RenderSize, which makes Width and Height
            // negative.
            this.SetupDialog(parent);

            // Asterisk has the same enum value as Information, so the converter maps it to the
            // Information bitmap.
            MessageBoxImage = System.Windows.MessageBoxImage.Asterisk;

            this.txtHeader.Text = header;

            StringBuilder sb = new StringBuilder();
            sb.Append(ex);

            textEditDetails.Text = sb.ToString();

            DialogObject dialogObject = new DialogObject();

            dialogObject.Image = Properties.Resources.Question;

            theGrid.DataContext = dialogObject;
        }

        /// <param name="parent"></param>
        /// <param name="header"></param>
        /// <param name="text"></param>
        /// <param name="image"></param>
        public DefaultDialog(Window parent, string header, string text, MessageBoxImage image)
        {
            InitializeComponent();

            SetupDialog(parent);

            MessageBoxImage = image;

            this.txtHeader.Text = header;

            textEditDetails.Text = text;
        }

        /// <summary>
        /// Centralize the dialog box over parent window
        /// </summary>
        /// <param name="parent"></param>
        private void SetupDialog(Window parent)
        {
            // The gap between the maximized and full screen widths is taken as the width of one
            // border. For example, 1936 and 1920 give 8, and with a 23 pixel caption the top offset is
            // 31, so the dialog is 16 narrower and 39 shorter than the parent and starts 8 right
            // of and 31 below its corner.
            double borderWidth = (SystemParameters.MaximizedPrimaryScreenWidth - SystemParameters.FullPrimaryScreenWidth) / 2;
            double topOffset = borderWidth + SystemParameters.WindowCaptionHeight;

            Owner = parent;
            Width = parent.RenderSize.Width - 2 * borderWidth;
            Height = parent.RenderSize.Height - (topOffset + borderWidth);

            // Manual placement makes the Left and Top set below decide where the window appears.
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = parent.Left + borderWidth;
            Top = parent.Top + topOffset;
        }

        //Called when OK button is clicked.

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so ShowDialog returns false for OK and Cancel
            // alike.
            this.Close();
        }

        // Called when Cancel button is clicked.

        private void btnCancer_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    [ValueConversion(typeof(MessageBoxImage), typeof(System.Windows.Media.ImageSource))]
    public class MessageBoxImageConverter : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxes the value, so null throws. Hand and Stop share Error's value and Exclamation
            // shares Warning's, so they map to those bitmaps, while None falls to the default
            // Question bitmap.
            switch ((MessageBoxImage)value)
            {
                case MessageBoxImage.Information:
                    return ToImageSource(Resources.Information);
                case MessageBoxImage.Error:
                    return ToImageSource(Resources.Error);
                case MessageBoxImage.Warning:
                    return ToImageSource(Resources.Warning);
                case MessageBoxImage.Question:
                    return ToImageSource(Resources.Question);
                default:
                    return ToImageSource(Resources.Question);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The bitmap is written as PNG and read back, so the image control gets a WPF image source.
        /// </summary>
        private static System.Windows.Media.ImageSource ToImageSource(Bitmap bitmap)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                return System.Windows.Media.Imaging.BitmapFrame.Create(stream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
            }
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline without declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    public class DialogObject : DependencyObject
    {
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(System.Drawing.Bitmap), typeof(DialogObject));

        public Bitmap Image
        {
            get { return (Bitmap)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
