using System;
using System.Threading;

namespace Solnolia.Common.Components.MsgHandlerControl
{
    /// <summary>
    /// An IAsyncResult that carries a result which is already available.
    /// </summary>
    public class IAsyncResultImpl : IAsyncResult
    {
        #region Constructor
        protected IAsyncResultImpl()
        {
        }
        #endregion

        #region Public Static Members

        /// <summary>
        /// This will put a result in the queueable format.
        /// </summary>
        /// <param name="result">This object will be returned to the waiting function, in place of the GetResult. </param>
        /// <returns>Returns a queueable object that provides a typed result.</returns>
        public static IAsyncResult CreateSynchronousResult( object result )
        {
            var rc = new IAsyncResultImpl();
            rc.CompletedSynchronously = true;
            rc.AsyncWaitHandle = null;
            rc.IsCompleted = true;
            rc.SetResult( result );
            return rc;
        }
        #endregion

        #region public Members
        /// <summary>
        /// Object to set the result in the members.
        /// </summary>
        /// <param name="result">This object will be returned to the waiting function, in place of the GetResult. </param>
        public void SetResult( object result )
        {
            _Result = result;
        }

        /// <summary>
        /// This returns a non-typed object.
        /// </summary>
        public object GetResult()
        {
            return _Result;
        }

        /// <summary>
        /// This returns a typed object.
        /// </summary>
        /// <typeparam name="ResultType">The type to cast the result to</typeparam>
        /// <returns>The result cast to ResultType, or its default if there is no result</returns>
        public ResultType GetResult<ResultType>()
        {
            return _Result == null ? default( ResultType ) : (ResultType) _Result;
        } 
        #endregion

        #region IAsyncResult Implementation
        /// <summary>
        /// The result held by this object.
        /// </summary>
        public object AsyncState
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// Null for synchronous results
        /// </summary>
        public WaitHandle AsyncWaitHandle
        {
            get { return _AsyncWaitHandle; }
            set { _AsyncWaitHandle = value; }
        }

        /// <summary>
        /// This may be set to true with IsCompleted
        /// </summary>
        public bool CompletedSynchronously
        {
            get { return _CompletedSynchronously; }
            set { _CompletedSynchronously = value; }
        }

        /// <summary>
        /// This may be set to true with CompletedSynchronously
        /// </summary>
        public bool IsCompleted
        {
            get { return _IsCompleted; }
            set { _IsCompleted = value; }
        } 
        #endregion

        #region Protected Members

        protected WaitHandle _AsyncWaitHandle;
        protected bool _CompletedSynchronously;
        protected bool _IsCompleted;
        protected Object _Result;
        #endregion
    }
}
