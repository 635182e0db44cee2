using System;
using System.Collections.Generic;

namespace ShoppingList.Presentation.Framework
{
    /// <summary>
    /// Provides a simple conductor that holds an active item and disposes the previous one when it is replaced
    /// </summary>
    public class Conductor<T> : ViewModel
    {
        private T _activeItem;

        public T ActiveItem
        {
            get { return _activeItem; }
            set
            {
                // Assigning the current item again returns early, so an active item is never
                // disposed. A replaced item is disposed only if it is IDisposable. No change
                // notification is raised.
                if (EqualityComparer<T>.Default.Equals(_activeItem, value))
                    return;

                if (_activeItem is IDisposable disposable)
                    disposable.Dispose();

                _activeItem = value;
            }
        }
    }
}
