/*
 * Modal dialog that lets the user pick a start date and an end date. Callers preset and read them
 * through StartDateTime and EndDateTime, and OK or Cancel sets DialogResult, which closes the
 * dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;

namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.DateSpanSelectionDialog
{
    /// <summary>
    /// Interaction logic for DateSpanSelectionDialog.xaml
    /// </summary>
    public partial class DateSpanSelectionDialog : Window
    {
        public DateTime StartDateTime
        {
            // Drops the time of day, so 14:30 on any day reads back as 00:00 of that day. A null
            // EditValue makes the unboxing cast throw.
            get { return new DateTime(((DateTime)StartDatePicker.EditValue).Year, ((DateTime)StartDatePicker.EditValue).Month, ((DateTime)StartDatePicker.EditValue).Day, 0, 0, 0,0); }
            set { try
                {
                    StartDatePicker.EditValue = value;
                }
                catch
                {
                    // If the editor rejects the value, the start falls back to January 1 of the
                    // current year; the end setter falls back to December 31.
                    StartDatePicker.EditValue = new DateTime(DateTime.Now.Year, 1, 1);
                }
                
            }
        }

        public DateTime EndDateTime
        {
            get { return new DateTime(((DateTime)EndDatePicker.EditValue).Year, ((DateTime)EndDatePicker.EditValue).Month, ((DateTime)EndDatePicker.EditValue).Day, 0, 0, 0, 0); }
            set 
            {
                try
                {
                    EndDatePicker.EditValue = value;
                }
                catch
                {
                    EndDatePicker.EditValue = new DateTime(DateTime.Now.Year, 12, 31);
                }
            
            }
        }

        public DateSpanSelectionDialog() : this(true)
        {
        }

        public DateSpanSelectionDialog(bool showTime)
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
