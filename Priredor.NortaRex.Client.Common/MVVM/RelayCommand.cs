/*
 * Command built from delegates: Execute calls the given action and CanExecute the optional
 * condition.
 */
using System;

namespace Priredor.NortaRex.Client.Common.MVVM
{
    public class RelayCommand : IRelayCommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            // A missing action fails at construction rather than on the first Execute.
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // Without a condition the command is always enabled, whatever the parameter.
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // Does not check CanExecute first; WPF command sources do that before calling.
            execute(parameter);
        }

        /// <summary>
        /// Only a command with a can-execute condition can change its state.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (canExecute != null)
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
