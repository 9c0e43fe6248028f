/*
 * Shows an error report whose caption, description and long description the caller fills in
 * through cap, desc and longDesc. The window is its own DataContext. Only isShowingDetails and
 * detailsText are announced through PropertyChanged, in the expander handlers. The other
 * properties raise no notification, so values set after the bindings have read them do not reach
 * the view.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ExceptionView
{
    /// <summary>
    /// Interaction logic for ExceptionDialog.xaml
    /// </summary>
    public partial class ExceptionDialog : Window, INotifyPropertyChanged
    {
        public string detailsText { get; set; }
        public string details { get; set; }
        public string cap { get; set; }
        public string desc { get; set; }
        public string longDesc { get; set; }
        /// <summary>
        /// Visibility is held as text, using the names of Visibility values such as "Visible" and
        /// "Hidden".
        /// </summary>
        public string isShowingDetails { get; set; }
        public string canShowDetails { get; set; }


        public ExceptionDialog()
        {
            InitializeComponent();
            this.isShowingDetails = "Hidden";
            this.Main.DataContext = this;
            this.canShowDetails = "Hidden";
        }

        private void on_ok(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void on_expanded(object sender, RoutedEventArgs e)
        {
            this.isShowingDetails = "Visible";
            // Details are copied into detailsText only while the expander is open and are cleared
            // when it collapses. Both notifications are raised after both values have been set.
            detailsText = details;
            OnPropertyChanged("isShowingDetails");
            OnPropertyChanged("detailsText");
        }

        private void on_collapsed(object sender, RoutedEventArgs e)
        {
            this.detailsText = "";
            this.isShowingDetails = "Hidden";
            OnPropertyChanged("isShowingDetails");
            OnPropertyChanged("detailsText");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The null check lets the dialog run while nothing is subscribed to PropertyChanged.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Copies cap, desc, longDesc and a timestamp, each followed by CRLF. The details are not
        /// included. A null property appends nothing and leaves an empty line. DateTime.Now is
        /// formatted with the current culture.
        /// </summary>
        private void OnClickCopyToClipboard(object sender, RoutedEventArgs e)
        {
            StringBuilder everythingToCopy = new StringBuilder();
            everythingToCopy.Append(this.cap).Append("\r\n");
            everythingToCopy.Append(this.desc).Append("\r\n");
            everythingToCopy.Append(this.longDesc).Append("\r\n");
            everythingToCopy.Append("Generated at:").Append(DateTime.Now).Append("\r\n");
            Clipboard.SetData(DataFormats.Text, everythingToCopy.ToString());
        }
    }
}
