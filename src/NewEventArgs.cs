using System;

namespace PELDEBEX.Client.Framework.Generic
{
    /// <summary>
    /// Event arguments holding an item
    /// </summary>
    public class NewEventArgs<T> : EventArgs
    {
        public NewEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }
    }
}
