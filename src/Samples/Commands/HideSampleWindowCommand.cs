/*
 * Hides the window that GetTaskbarWindow resolves from the command parameter; the command is
 * enabled only while that window exists and is visible.
 */
using System.Windows;
using System.Windows.Input;

namespace Samples.Commands
{
    /// <summary>
    /// A command that hides a sample's window.
    /// </summary>
    public class HideSampleWindowCommand : CommandBase<HideSampleWindowCommand>
    {
        public override void Execute(object parameter)
        {
            Window window = this.GetTaskbarWindow(parameter);
            window.Hide();
            // Makes WPF re-query CanExecute so bound controls disable right away.
            CommandManager.InvalidateRequerySuggested();
        }

        public override bool CanExecute(object parameter)
        {
            Window window = this.GetTaskbarWindow(parameter);
            return window != null && window.IsVisible;
        }
    }
}
