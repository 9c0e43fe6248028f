/*
 * Holds the client's shared session state: a web service client, the token and admin flag taken
 * from login, and a keep-alive timer. The static constructor runs StartSession, so the client and
 * timer exist on first use of any member. Each tick calls KeepAlive, and on the first false result
 * the timer stops and a connection-lost error is shown on the UI thread. SetLoginResult must be
 * called after login to fill SessionToken and IsRoleAdmin.
 */
using System;
using Priredor.TORBEVIK.Modules.Common.Helpers;
using UserManagement.Classes;
using UserManagement.Localization;
using UserManagement.UserManagementServiceReference;
using System.Windows;
using System.Windows.Threading;
using System.Timers;

namespace UserManagement.Classes
{
    public static class AppState
    {
        public static WebserviceInvoker WebServiceClient { get; private set; }

        public static Guid SessionToken { get; private set; }
        public static bool IsRoleAdmin { get; private set; }

        private static readonly TimeSpan KeepConnectionAlivePeriod;
        private static ILocalizations _localizations;
        private static Timer KeepConnectionAliveTimer;


        static AppState()
        {
            // Set before StartSession because StartSession reads it; left at its zero default, the
            // interval would be 0, which the timer rejects.
            KeepConnectionAlivePeriod = TimeSpan.FromSeconds(15);
            _localizations = new Localizations();
            StartSession();
        }

        public static void StartSession()
        {
            WebServiceClient = WebserviceInvoker.Create();
            KeepConnectionAliveTimer = new Timer();
            KeepConnectionAliveTimer.AutoReset = true;
            KeepConnectionAliveTimer.Interval = (int)KeepConnectionAlivePeriod.TotalMilliseconds;
            KeepConnectionAliveTimer.Elapsed += OnKeepConnectionAliveTimerElapsed;
            KeepConnectionAliveTimer.Enabled = true;
        }

        private static void OnKeepConnectionAliveTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the message
            // below goes through the Dispatcher.
            if (!WebServiceClient.KeepAlive())
            {
                // Stopped first because Dispatcher.Invoke blocks until the message closes, and
                // with AutoReset further ticks would keep firing and stack more errors.
                KeepConnectionAliveTimer.Stop();
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        MessageHelper.ShowError(_localizations.GetLocalization("ConnectionLost_Message"),
                            _localizations.GetLocalization("ConnectionLost_Caption"));
                    }, DispatcherPriority.Send);
            }

        }

        public static void SetLoginResult(LoginResult loginResult)
        {
            SessionToken = loginResult.SessionToken;
            IsRoleAdmin = loginResult.IsRoleAdmin;
        }

        public static bool ImmediateSave
        {
            get
            {
                return false;
            }
        }
    }
}
