/*
 * Overlay contract for choosing among screen objects with buttons, exposing a prompt, the choice
 * collection, select, up and home commands, an error message, and row and column counts.
 */
using GuiShared.ViewModels;
using System.Windows.Input;
using ToolControlOperations;
using ToolControlSystem.Interfaces;

namespace ToolControlGUI.Shared.SelectorButtons
{
    public interface IGenericButtonSelector : IStandardDeviceOverlay<object>
    {
        string PromptText { get; }
        ObservableCollectionRange<IScreenObject> Choices { get; }
        ICommand SelectCommand { get; }
        ICommand UpCommand { get; }
        ICommand HomeCommand { get; }
        string OverrideChoicesText { get; } // simple null replacement for an empty Choices
        string ErrorDisplayMessage { get; }
        int NumButtonRows { get; }
        int NumButtonCols { get; }
    }
}
