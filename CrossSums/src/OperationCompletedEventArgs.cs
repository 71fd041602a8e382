using System;

namespace CrossSums
{
    /// <summary>Carries the result of a finished asynchronous network operation.</summary>
    class OperationCompletedEventArgs : EventArgs
    {
        public OperationCompletedEventArgs(IAsyncResult asyncResult)
        {
            AsyncResult = asyncResult;
        }

        public IAsyncResult AsyncResult { get; private set; }
    }
}
