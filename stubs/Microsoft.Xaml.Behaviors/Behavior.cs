// Stand-in for Microsoft.Xaml.Behaviors (the WPF behaviors library). It has only the generic
// Behavior<T> base: an object attached to one element, with OnAttached/OnDetaching hooks and
// AssociatedObject. There is no Interaction.Behaviors attached property, so behaviors cannot
// be attached from XAML; code attaches one with Attach and removes it with Detach.

using System;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Base class for a behavior attached to one element of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        /// <summary>The element this behavior is attached to, or null when detached.</summary>
        protected T AssociatedObject { get; private set; }

        /// <summary>
        /// Attaches the behavior to <paramref name="dependencyObject"/> and calls OnAttached.
        /// Throws if it is already attached to another element or the element is not a T.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, AssociatedObject))
            {
                return;
            }
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another element.");
            }
            if (dependencyObject != null && dependencyObject is not T)
            {
                throw new InvalidOperationException($"The behavior can only be attached to a {typeof(T).Name}.");
            }
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        /// <summary>Calls OnDetaching and clears AssociatedObject.</summary>
        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        /// <summary>Called after AssociatedObject has been set.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before AssociatedObject is cleared.</summary>
        protected virtual void OnDetaching()
        {
        }
    }
}
