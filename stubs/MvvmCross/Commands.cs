// Stand-in for MvvmCross's commands.
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
    }

    public interface IMvxCommand<T> : ICommand
    {
        void Execute(T parameter);
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    public class MvxCommand(Action execute) : IMvxCommand
    {
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute();
        public void Execute() => execute();
    }

    public class MvxAsyncCommand(Func<Task> execute) : IMvxAsyncCommand
    {
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// Stays true even while a run is in progress, while MvvmCross's MvxAsyncCommand, which by
        /// default disallows concurrent runs, returns false then.
        /// </summary>
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => _ = ExecuteAsync(parameter);
        public void Execute() => _ = ExecuteAsync();
        public Task ExecuteAsync(object parameter = null) => execute();
    }

    public class MvxAsyncCommand<T>(Func<T, Task> execute) : IMvxAsyncCommand<T>
    {
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => _ = ExecuteAsync((T)parameter);
        public void Execute(T parameter) => _ = ExecuteAsync(parameter);
        public Task ExecuteAsync(T parameter) => execute(parameter);
    }
}
