// Stand-in for Prism 6 (Prism.Commands): DelegateCommand, DelegateCommand<T> and their base as this code base calls them.
namespace Prism.Commands
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Windows.Input;
    using Prism.Mvvm;

    /// <summary>
    /// An <see cref="ICommand"/> whose work and availability are delegates.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Tells bound controls to query <see cref="ICommand.CanExecute"/> again, on the synchronization context
        /// that was current when the command was created (posted there when the caller is not on it).
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            var handler = this.CanExecuteChanged;
            if (handler != null && this.synchronizationContext != null && this.synchronizationContext != SynchronizationContext.Current)
            {
                this.synchronizationContext.Post(state => handler(this, EventArgs.Empty), null);
            }
            else
            {
                handler?.Invoke(this, EventArgs.Empty);
            }
        }

        void ICommand.Execute(object parameter) => this.Execute(parameter);

        bool ICommand.CanExecute(object parameter) => this.CanExecute(parameter);

        protected abstract void Execute(object parameter);

        protected abstract bool CanExecute(object parameter);

        /// <summary>
        /// Raises CanExecuteChanged whenever the owner of the expression's property reports that property changed.
        /// </summary>
        protected void ObservesPropertyInternal<T>(Expression<Func<T>> propertyExpression)
        {
            var propertyName = PropertySupport.ExtractPropertyName(propertyExpression);
            var ownerExpression = ((MemberExpression)propertyExpression.Body).Expression;
            var owner = ownerExpression == null ? null : Expression.Lambda<Func<object>>(Expression.Convert(ownerExpression, typeof(object))).Compile()();
            if (owner is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += (sender, args) =>
                {
                    if (string.IsNullOrEmpty(args.PropertyName) || args.PropertyName == propertyName)
                    {
                        this.RaiseCanExecuteChanged();
                    }
                };
            }
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action executeMethod;
        private readonly Func<bool> canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute() => this.executeMethod();

        public bool CanExecute() => this.canExecuteMethod();

        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            this.ObservesPropertyInternal(propertyExpression);
            return this;
        }

        protected override void Execute(object parameter) => this.Execute();

        protected override bool CanExecute(object parameter) => this.CanExecute();
    }

    /// <summary>
    /// A command taking a parameter of type <typeparamref name="T"/> (a reference type or a nullable value type).
    /// </summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, parameter => true)
        {
        }

        /// <summary>
        /// Unlike Prism 6, which throws InvalidCastException here when T is a value type other than
        /// a Nullable, this stub accepts any T, so a null parameter for such a T fails only at the
        /// cast in the object overloads of Execute or CanExecute.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute(T parameter) => this.executeMethod(parameter);

        public bool CanExecute(T parameter) => this.canExecuteMethod(parameter);

        public DelegateCommand<T> ObservesProperty<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            this.ObservesPropertyInternal(propertyExpression);
            return this;
        }

        protected override void Execute(object parameter) => this.Execute((T)parameter);

        protected override bool CanExecute(object parameter) => this.CanExecute((T)parameter);
    }
}
