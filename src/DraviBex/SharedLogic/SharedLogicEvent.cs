using System;

namespace DraviBex.SharedLogic
{
    /// <summary>
    /// An event of a shared-logic module, e.g. SharedLogicEvent&lt;Action&lt;TimeSpan&gt;&gt;: listeners subscribe and
    /// unsubscribe a handler, and the module raises it by calling Handlers.
    /// </summary>
    public class SharedLogicEvent<T> where T : Delegate
    {
        /// <summary>
        /// The subscribed handlers as one delegate; null while there are none.
        /// </summary>
        public T Handlers { get; private set; }

        public void Subscribe(T handler)
        {
            Handlers = (T)Delegate.Combine(Handlers, handler);
        }

        public void Unsubscribe(T handler)
        {
            Handlers = (T)Delegate.Remove(Handlers, handler);
        }
    }
}
