// Stand-in for MvvmCross's commands.
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : IMvxAsyncCommand
    {
    }

    public class MvxCommand : IMvxCommand
    {
        private readonly Action _execute;

        public MvxCommand(Action execute) => _execute = execute;

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();

        public void Execute() => _execute();
    }

    public class MvxAsyncCommand<T> : IMvxAsyncCommand<T>
    {
        private readonly Func<object, Task> _execute;

        public MvxAsyncCommand(Func<T, Task> execute) => _execute = p => execute((T)p);

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _ = ExecuteAsync(parameter);

        public void Execute() => Execute(null);

        public Task ExecuteAsync(object parameter = null) => _execute(parameter);
    }

    public class MvxAsyncCommand : MvxAsyncCommand<object>
    {
        public MvxAsyncCommand(Func<Task> execute) : base(_ => execute()) { }
    }
}
