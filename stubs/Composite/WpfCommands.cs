// Stand-in for Microsoft.Practices.Composite.Wpf.Commands (Composite Application Library v1): DelegateCommand<T>.
// ICommand lives in System.dll, so this runs under Mono.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Composite.Wpf.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            if (executeMethod == null)
                throw new ArgumentNullException("executeMethod");
            this.executeMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Always true, whatever the parameter; the library's DelegateCommand&lt;T&gt; can also
        /// take a canExecute delegate and ask it.
        /// </summary>
        public bool CanExecute(T parameter)
        {
            return true;
        }

        public void Execute(T parameter)
        {
            executeMethod(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(parameter == null ? default(T) : (T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute(parameter == null ? default(T) : (T)parameter);
        }
    }
}
