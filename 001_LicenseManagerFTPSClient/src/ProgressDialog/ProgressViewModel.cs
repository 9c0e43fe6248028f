/*
 * Serves as the view model behind the progress dialog: it exposes a bindable percentage, a window
 * height and a title, each of which raises PropertyChanged when set. ShowErrorMessage makes the
 * window taller and marks it busy, then shows a localized download error built from every message
 * in the exception chain. The message's OK command calls Close, which clears the busy flag and
 * raises RequestClose so that the view can shut the dialog.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using LicenseManager.Client.Commons.Localization;
using Priredor.NortaRex.Client.Common.Extensions;
using Priredor.NortaRex.Client.Common.MVVM;

namespace LicenseManager.FTPSClient.ProgressDialog
{
    public class ProgressViewModel : BaseViewModel, INotifyPropertyChanged, IRequestClose
    {
        private readonly ILocalizations localizations;

        public event EventHandler<RequestCloseEventArguments> RequestClose;

        public ProgressViewModel(ILocalizations localizations)
        {
            this.localizations = localizations;
        }

        private int progress;

        /// <summary>
        /// Set from outside, typically from FTPSClient.ProgressChanged values between 0 and 100; no
        /// range check is done here.
        /// </summary>
        public int Progress
        {
            get { return this.progress; }
            set
            {
                this.progress = value;
                this.OnPropertyChanged(nameof(Progress));
            }
        }

        /// <summary>
        /// 120 suits the plain progress layout, and ShowError raises it to 400 to make room for the
        /// error text.
        /// </summary>
        private int height = 120;

        public int Height
        {
            get { return this.height; }
            set { this.height = value; this.OnPropertyChanged(nameof(Height)); }
        }

        private String title;

        public String Title
        {
            get { return this.title; }
            set
            {
                this.title = value;
                this.OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// async void, so the caller cannot await the message, and an exception thrown here is not
        /// returned to it.
        /// </summary>
        public async void ShowErrorMessage(Exception e)
        {
            await ShowError(e);
        }

        private Task ShowError(Exception e)
        {
            this.IsBusy = true;
            this.Height = 400;

            // The message text is the localized lead-in, a space, and the messages gathered by
            // AllMessages.
            Task task = new Task(() =>
            {
                ShowMessage(localizations.GetLocalization("FTPClient_DownloadFileErrorHeadline"),
                    string.Format("{0} {1}", localizations.GetLocalization("FTPClient_DownloadFileeErrorText"), e.AllMessages()),
                    localizations.GetLocalization("FTPClient_DownloadFileOKButton"),
                    new RelayCommand(p => Close(p)),
                    null, null);
            });
            // Start queues the task on the current task scheduler, so ShowMessage may run off the
            // calling thread.
            task.Start();

            return task;
        }

        /// <summary>
        /// Invoked by the message's OK command; a window listening for RequestClose closes the
        /// dialog.
        /// </summary>
        private void Close(object parameter)
        {
            this.IsBusy = false;

            this.RequestClose?.Invoke(this, new RequestCloseEventArguments());
        }
    }
}
