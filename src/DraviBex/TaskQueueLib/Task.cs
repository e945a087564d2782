using System;

namespace DraviBex.TaskQueueLib
{
    /// <summary>
    /// One step of a TaskQueue. Run does the work and ends, at once or later, with OnComplete(this).
    /// </summary>
    public abstract class Task
    {
        /// <summary>
        /// Set by the queue that runs the task; it starts the next one.
        /// </summary>
        public Action<Task> OnComplete;

        public abstract void Run();
    }
}
