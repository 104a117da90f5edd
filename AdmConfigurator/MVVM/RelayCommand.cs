using System;
using System.Windows.Input;

namespace AdmConfigurator.MVVM
{
    /// <summary>
    /// Команда, выполняющая действие с параметром команды; доступность задаёт необязательное условие.
    /// </summary>
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        /// <summary>
        /// Создаёт команду, которая всегда доступна.
        /// </summary>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Создаёт команду; canExecute равен null — команда всегда доступна.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Checked at construction, so a missing action fails here instead of on the first
            // click.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Доступность пересматривается WPF при каждом изменении состояния интерфейса.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers go to CommandManager, so availability is refreshed only on its requery.
            // Call CommandManager.InvalidateRequerySuggested when the predicate's inputs change
            // some other way.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
