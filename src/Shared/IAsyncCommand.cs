/*
 * ICommand extended with an awaitable execute and a parameterless CanExecute.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace ToolControlGUI.Shared
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object parameter);
        bool CanExecute();
    }
}
