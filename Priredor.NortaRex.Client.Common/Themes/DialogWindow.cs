using System;
using System.Windows;
using Priredor.NortaRex.Client.Common.MVVM;

namespace Priredor.NortaRex.Client.Common.Themes
{
    /// <summary>
    /// Window of the client's dialogs. Its look comes from Themes/Generic.xaml, which it loads
    /// itself, so the assembly carries no WPF attribute and its view models load without WPF. It
    /// closes when its view model raises RequestClose.
    /// </summary>
    public class DialogWindow : Window
    {
        private static readonly ResourceDictionary Theme = (ResourceDictionary)Application.LoadComponent(
            new Uri("/Priredor.NortaRex.Client.Common;component/Themes/Generic.xaml", UriKind.Relative));

        public DialogWindow()
        {
            Style = (Style)Theme[typeof(DialogWindow)];
            DataContextChanged += OnDataContextChanged;
            Loaded += OnLoaded;
        }

        /// <summary>
        /// The view model is handed to the window before its Init runs, so its bindings are read
        /// again once the window is shown.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as BaseViewModel)?.OnAllPropertiesChanged();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IRequestClose oldViewModel)
            {
                oldViewModel.RequestClose -= OnRequestClose;
            }
            if (e.NewValue is IRequestClose newViewModel)
            {
                newViewModel.RequestClose += OnRequestClose;
            }
        }

        /// <summary>
        /// A view model may ask from any thread.
        /// </summary>
        private void OnRequestClose(object sender, RequestCloseEventArguments e)
        {
            Dispatcher.Invoke(Close);
        }

        /// <summary>
        /// A closed dialog no longer listens to its view model, and takes its message with it.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (DataContext is IRequestClose viewModel)
            {
                viewModel.RequestClose -= OnRequestClose;
            }
            (DataContext as BaseViewModel)?.HideMessage(null);
            base.OnClosed(e);
        }
    }
}
