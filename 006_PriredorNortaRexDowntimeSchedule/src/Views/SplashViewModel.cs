/*
 * Supplies the splash window's text. Init sets SplashMessage to the localized loading message, and
 * the setter raises PropertyChanged so the bound text updates.
 */
using System;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Localization;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    /// <summary>
    /// Data context of the splash window shown while the configuration loads.
    /// </summary>
    public class SplashViewModel : BaseViewModel, ISplashViewModel
    {
        private readonly ILocalizations _localizations;
        private string _splashMessage;

        public string SplashMessage
        {
            get => _splashMessage;
            set
            {
                _splashMessage = value;
                OnPropertyChanged(nameof(SplashMessage));
            }
        }

        public event EventHandler<RequestCloseEventArguments> RequestClose;

        /// <summary>
        /// Localizations is created here rather than injected, so each instance has its own.
        /// </summary>
        public SplashViewModel()
        {
            _localizations = new Localizations();
        }

        public override void Init()
        {
            base.Init();
            // Until Init runs, SplashMessage is null and the window shows no text.
            SplashMessage = _localizations.GetLocalization("LoadingConfiguration_Message");
        }
    }
}
