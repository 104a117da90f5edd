// Stand-in for MvvmLight (GalaSoft.MvvmLight), which NuGet does not serve here: holds only what the program calls.
using System.Windows;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
    /// <summary>Runs a command when its trigger fires, passing the event's arguments if PassEventArgsToCommand, else null.</summary>
    public class EventToCommand : System.Windows.Interactivity.TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(EventToCommand));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public bool PassEventArgsToCommand { get; set; }

        protected override void Invoke(object parameter)
        {
            object commandParameter = PassEventArgsToCommand ? parameter : null;
            if (Command != null && Command.CanExecute(commandParameter))
            {
                Command.Execute(commandParameter);
            }
        }

        protected override Freezable CreateInstanceCore() => new EventToCommand();
    }
}
