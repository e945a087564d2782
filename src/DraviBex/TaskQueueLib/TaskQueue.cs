using System.Collections.Generic;

namespace DraviBex.TaskQueueLib
{
    /// <summary>
    /// Runs its tasks one at a time in the order added: each starts when the one before completes.
    /// </summary>
    public class TaskQueue
    {
        private readonly Queue<Task> _tasks = new Queue<Task>();

        /// <summary>
        /// True once the queue has been started and every task in it has completed.
        /// </summary>
        public bool IsDone { get; private set; }

        public void Add(Task task)
        {
            task.OnComplete = OnTaskComplete;
            _tasks.Enqueue(task);
        }

        public void Start()
        {
            RunNext();
        }

        private void OnTaskComplete(Task task)
        {
            RunNext();
        }

        private void RunNext()
        {
            if (_tasks.Count == 0)
            {
                IsDone = true;
                return;
            }
            _tasks.Dequeue().Run();
        }
    }
}
