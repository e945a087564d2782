using System.Collections.Generic;

namespace DraviBex.TaskQueueLib
{
    /// <summary>
    /// Runs its tasks one at a time in the order added: each starts when the one before completes.
    /// </summary>
    public class TaskQueue
    {
        private readonly Queue<Task> _tasks = new Queue<Task>();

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
            if (_tasks.Count > 0)
            {
                _tasks.Dequeue().Run();
            }
        }
    }
}
