using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Solnolia.Common.Components.MsgHandlerControl
{
    /// <summary>  
    /// MsgHandlerControl class is the base for all custom controls that need to include
    /// interprocess communication with other processes without locking the process.
    /// 
    /// Please note that dispose shuts this control down.
    /// 
    /// It's goals are to include communication from a remote process, while remaining responsive to the GUI. 
    /// 
    /// To accomplish this goal, all calls are made [in turn] and to the Remote process through 
    /// this object's public method ExecuteRequest(Method, args). 
    /// 
    /// If it is an asynchronous delegate, its IAsyncResult AsyncWaitHandle, allows 
    /// the IAsyncResult.OnComplete notification to signal the Remote process response is complete and captured. 
    /// </summary>
    public abstract class MsgHandlerControl : Control
    {
        /// <summary>
        /// This is a flag to prevent recursion errors within the dispose sequence.
        /// </summary>
        protected bool _disposed;

        /// <summary>
        /// Called on the GUI thread when the Dispose() Function is called on the Control Class.
        /// </summary>
        protected abstract void OnDisposing();

        /// <summary>
        /// Cleans up after the task as well as the Sub class implementation of this control.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            // only if the Gui Thread is running can you dispose, and only once
            if(!IsHandleCreated || _disposed)
            {
                return;
            }

            if(InvokeRequired)
            {
                BeginInvoke( new Action<bool>( Dispose ), disposing );
            }
            else
            {
                lock(_gate)
                {
                    if(!_disposed)
                    {
                        _disposed = true;

                        // tell the sub class derivation it is being asked to close
                        OnDisposing();

                        base.Dispose( disposing );
                    }
                }
            }
        }

        /// <summary>
        /// HandleDisposed() allows you to break handling when the control has been disposed.
        /// </summary>
        protected void HandleDisposed()
        {
            lock(_gate)
            {
                if(_disposed)
                {
                    throw new ObjectDisposedException( "GuiThread" );
                }
            }
        }
        #region Requests
        /// <summary>
        /// This will execute the callback method on the GUI thread. 
        /// </summary>
        /// <param name="callbackMethod">The method to call, in Delegate format.</param>
        /// <param name="args">Arguments passed to the callback method.</param>
        /// <returns>IAsyncResult if the handle is created, otherwise null.</returns>
        private IAsyncResult InternalExecuteRequest( Delegate callbackMethod, params object[] args )
        {
            HandleDisposed();

            if(null == callbackMethod)
            {
                throw new NullReferenceException( "CallbackMethod == NULL" );
            }

            if(!IsHandleCreated)
            {
                return null;
            }

            // Check for control execution on another thread and invoke through 
            // BeginInvoke procedure if needed; otherwise, the callback is executed directly
            if(InvokeRequired)
            {
                // Invoke delegate procedure asynchronously on the thread on which the control was created
                // will attach to the AsyncWaitHandle
                return BeginInvoke( callbackMethod, args );
            }

            return IAsyncResultImpl.CreateSynchronousResult( callbackMethod.DynamicInvoke( args ) );
        }

        /// <summary>
        /// This function will return immediately.
        /// </summary>
        /// <param name="callbackMethod">A delegate to execute on the GUI Thread</param>
        /// <returns>IASyncResult</returns>
        public IAsyncResult ExecuteRequest( Delegate callbackMethod )
        {
            return ExecuteRequest( callbackMethod, null );
        }

        /// <summary>
        /// This function will return immediately.
        /// </summary>
        /// <param name="callbackMethod">A delegate to execute on the GUI Thread</param>
        /// <param name="args">Optional Parameters</param>
        /// <returns>IASyncResult</returns>
        public IAsyncResult ExecuteRequest( Delegate callbackMethod, params object[] args )
        {
            return InternalExecuteRequest( callbackMethod, args );
        }

        /// <summary>
        /// This function will exit immediately when the result is available.
        /// </summary>
        /// <param name="callbackMethod">A delegate to execute on the GUI Thread</param>
        public void WaitForExecuteRequest( Delegate callbackMethod )
        {
            WaitForExecuteRequest( -1, callbackMethod );
        }

        /// <summary>
        /// This function will exit immediately when the result is available.
        /// </summary>
        /// <param name="waitForMs">Overrides use of AsyncWaitHandle.WaitOne(waitForMs) to exit</param>
        /// <param name="callbackMethod">A delegate to execute on the GUI Thread</param>
        public void WaitForExecuteRequest( int waitForMs, Delegate callbackMethod )
        {
            WaitForExecuteRequest<object>( waitForMs, callbackMethod, null );
        }

        /// <summary>
        /// This function will exit immediately when the result is available.
        /// </summary>
        /// <typeparam name="TResultType">The type of the result of the callback.</typeparam>
        /// <param name="callbackMethod">A delegate to execute on the GUI Thread</param>
        /// <returns>A TResultType type result.</returns>
        public TResultType WaitForExecuteRequest<TResultType>( Delegate callbackMethod )
        {
            return WaitForExecuteRequest<TResultType>( -1, callbackMethod, null );
        }

        /// <summary>
        /// This function will execute a callback method on the GUI thread and return the result.
        /// This function will exit immediately when the result is available.
        /// </summary>
        /// <typeparam name="TResultType">The type of the result of the callback.</typeparam>
        /// <param name="callbackMethod">A delegate to execute on the GUI Thread</param>
        /// <param name="args">Arguments passed to the callback method.</param>
        /// <returns>A TResultType type result.</returns>
        public TResultType WaitForExecuteRequest<TResultType>( Delegate callbackMethod, params object[] args )
        {
            return WaitForExecuteRequest<TResultType>( -1, callbackMethod, args );
        }

        /// <summary>
        /// This function will exit immediately when the result is available.
        /// </summary>
        /// <typeparam name="TResultType">The type of the result of the callback.</typeparam>
        /// <param name="waitForMs">Overrides use of AsyncWaitHandle.WaitOne(waitForMs) to exit</param>
        /// <param name="callbackMethod">A delegate to execute on the GUI Thread</param>
        /// <returns>A TResultType type result.</returns>
        public TResultType WaitForExecuteRequest<TResultType>( int waitForMs, Delegate callbackMethod )
        {
            return WaitForExecuteRequest<TResultType>( waitForMs, callbackMethod, null );
        }

        /// <summary>
        /// This function will exit immediately when the result is available.
        /// </summary>
        /// <typeparam name="TResultType">The type of the result of the callback.</typeparam>
        /// <param name="waitForMs">Overrides use of AsyncWaitHandle.WaitOne(waitForMs) to exit</param>
        /// <param name="callbackMethod">A delegate to execute on the GUI Thread</param>
        /// <param name="args">Arguments passed to the callback method.</param>
        /// <returns>A TResultType type result.</returns>
        public TResultType WaitForExecuteRequest<TResultType>( int waitForMs, Delegate callbackMethod, params object[] args )
        {
            try
            {
                var result = InternalExecuteRequest( callbackMethod, args );
                if(null == result)
                {
                    return default( TResultType );
                }

                var resultCompleted = result as IAsyncResultImpl;
                if(null != resultCompleted)
                {
                    return resultCompleted.GetResult<TResultType>();
                }

                if(result.CompletedSynchronously || result.IsCompleted)
                {
                    return (TResultType) EndInvoke( result );
                }

                if(result.AsyncWaitHandle.WaitOne( waitForMs ))
                {
                    return (TResultType) EndInvoke( result );
                }
                return default( TResultType );
            }
            catch(Exception ex)
            {
                Trace.WriteLine( ex.ToString() );
                return default( TResultType );
            }
        } 

        /// <summary>
        /// Executes the callback on the GUI thread and returns its result.
        /// </summary>
        public TResultType WaitForExecuteRequest<TResultType>( Func<TResultType> callbackMethod )
        {
            return WaitForExecuteRequest<TResultType>( -1, callbackMethod, null );
        }

        /// <summary>
        /// Executes the callback with the argument on the GUI thread and returns its result.
        /// </summary>
        public TResultType WaitForExecuteRequest<TArg, TResultType>( Func<TArg, TResultType> callbackMethod, TArg arg )
        {
            return WaitForExecuteRequest<TResultType>( -1, callbackMethod, arg );
        }
        #endregion

        /// <summary>
        /// Disposes this control on its GUI thread and waits at most the given time for it.
        /// </summary>
        public void WaitForDispose( TimeSpan time )
        {
            lock(_gate)
            {
                if(_disposed)
                {
                    return;
                }
            }

            WaitForExecuteRequest<object>( (int) time.TotalMilliseconds, new Action<bool>( Dispose ), true );
        }

        /// <summary>
        /// locking this object is used to lock all recursion to this object until Disposed returns
        /// </summary>
        protected readonly object _gate = new object();
    }
}
