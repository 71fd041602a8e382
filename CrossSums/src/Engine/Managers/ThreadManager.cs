using System;
using System.Threading;

namespace Engine.Managers
{
    /// <summary>A queued method and, once it has run, the exception it threw, if any.</summary>
    public class MethodContainer
    {
        public MethodContainer(WaitCallback method)
        {
            Method = method;
        }

        public WaitCallback Method { get; private set; }

        public Exception Exception { get; internal set; }
    }

    /// <summary>Runs queued methods on pool threads and reports each one as it completes.</summary>
    public class ThreadManager
    {
        private int itemsRemaining;

        public delegate void ItemCompleteHandler(MethodContainer container, int itemsRemaining);

        /// <summary>Raised on the worker thread after each queued method returns or throws.</summary>
        public event ItemCompleteHandler OnItemComplete;

        public void QueueItem(WaitCallback method)
        {
            MethodContainer container = new MethodContainer(method);
            Interlocked.Increment(ref itemsRemaining);
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    container.Method(null);
                }
                catch (Exception e)
                {
                    container.Exception = e;
                }
                int remaining = Interlocked.Decrement(ref itemsRemaining);
                if (OnItemComplete != null)
                    OnItemComplete(container, remaining);
            });
        }
    }
}
