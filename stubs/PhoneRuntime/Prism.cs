// Small replacement for Prism's NotificationObject and DelegateCommand (Prism is not served by the
// registry): change notification by name or by a property lambda, and commands over delegates.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.ViewModel
{
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }
    }
}

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, null) { }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            if (executeMethod == null) throw new ArgumentNullException("executeMethod");
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        /// <summary>
        /// Handlers are dropped and there is no RaiseCanExecuteChanged, so bound controls never
        /// re-query CanExecute; Prism's DelegateCommand raises this event from
        /// RaiseCanExecuteChanged.
        /// </summary>
        event EventHandler ICommand.CanExecuteChanged { add { } remove { } }

        public bool CanExecute(T parameter) { return canExecuteMethod == null || canExecuteMethod(parameter); }

        public void Execute(T parameter) { executeMethod(parameter); }

        bool ICommand.CanExecute(object parameter) { return CanExecute((T)parameter); }

        void ICommand.Execute(object parameter) { Execute((T)parameter); }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, null) { }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(o => executeMethod(), canExecuteMethod == null ? (Func<object, bool>)null : o => canExecuteMethod())
        {
            if (executeMethod == null) throw new ArgumentNullException("executeMethod");
        }
    }
}
