// Stand-in for Unity's AsyncOperation: a coroutine that yields one resumes once isDone.
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation
    {
        readonly Task task;

        internal AsyncOperation(Task task)
        {
            this.task = task;
        }

        public bool isDone { get { return task.IsCompleted; } }
    }
}
