/*
 * Base of the sample commands: an ICommand that XAML can use as a markup extension, which gives the one
 * instance of T. CanExecute is re-queried through CommandManager.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Samples.Commands
{
    public abstract class CommandBase<T> : MarkupExtension, ICommand where T : class, ICommand, new()
    {
        private static T command;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (command == null)
            {
                command = new T();
            }
            return command;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public abstract void Execute(object parameter);

        public abstract bool CanExecute(object parameter);

        /// <summary>
        /// The window that the parameter is or sits in; null when there is none.
        /// </summary>
        protected Window GetTaskbarWindow(object commandParameter)
        {
            DependencyObject element = commandParameter as DependencyObject;
            if (element == null)
            {
                return null;
            }
            return element as Window ?? Window.GetWindow(element);
        }
    }
}
