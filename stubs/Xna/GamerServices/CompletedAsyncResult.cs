// Stand-in for XNA 3.1: the asynchronous results of the guide and network calls, which here all
// complete at once.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The result of an operation that finished when it was begun.
    /// </summary>
    internal sealed class CompletedAsyncResult : IAsyncResult
    {
        #region Fields
        private readonly object result;
        private readonly object asyncState;
        private ManualResetEvent waitHandle;
        #endregion

        #region Properties
        public object AsyncState
        {
            get { return asyncState; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (waitHandle == null)
                    waitHandle = new ManualResetEvent(true);
                return waitHandle;
            }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
        #endregion

        #region Methods
        private CompletedAsyncResult(object result, object asyncState)
        {
            this.result = result;
            this.asyncState = asyncState;
        }

        /// <summary>
        /// A completed result holding the value; the callback, if any, runs before it returns.
        /// </summary>
        public static IAsyncResult Complete(object result, AsyncCallback callback, object state)
        {
            CompletedAsyncResult asyncResult = new CompletedAsyncResult(result, state);
            if (callback != null)
                callback(asyncResult);
            return asyncResult;
        }

        /// <summary>
        /// The value of a result made by Complete.
        /// </summary>
        public static object End(IAsyncResult asyncResult)
        {
            CompletedAsyncResult completed = asyncResult as CompletedAsyncResult;
            if (completed == null)
                throw new ArgumentException("The result was not returned by the matching Begin call.", "asyncResult");
            return completed.result;
        }
        #endregion
    }
}
