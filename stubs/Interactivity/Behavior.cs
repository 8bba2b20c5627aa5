// Stand-in for Blend's System.Windows.Interactivity: Behavior<T> as this code base uses it.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// Adds behaviour to an object of type <typeparamref name="T"/> while attached to it.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject
        where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            this.AssociatedObject = (T)dependencyObject;
            this.OnAttached();
        }

        public void Detach()
        {
            this.OnDetaching();
            this.AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
