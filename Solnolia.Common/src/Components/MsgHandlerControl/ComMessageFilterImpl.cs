using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Solnolia.Common.Components.MsgHandlerControl
{
    /// <summary>
    /// This class provides a default COM message filter for the foreground thread. During an active call, this
    ///  filter will provide processing of incoming calls to handle COM messages.
    ///   
    /// To properly manage client and server deadlock scenarios, OLE COM calls should have a timeout that is shorter than the user interface  
    /// (UI) timeout. A COM call inspects the time that has elapsed since the call was made. The client application will not permit an 
    /// outgoing synchronous or input-synchronous call to leave or enter until after the window timeout occurs for the sent message. 
    /// 
    /// Clients should retry rejected calls following the window timeout. As long as any call is rejected, the client should continue to 
    /// retry the call up to a maximum number of times. Applications may choose the time between retries.
    /// 
    /// The client application should implement IMessageFilter. The client will call out to this message filter whenever a COM call 
    /// fails with the RPC_E_CALL_REJECTED HRESULT. The client may choose to retry the call immediately, or wait until any pending 
    /// activity has been completed. The filter can be used, for example to post dialog boxes and respond to OLE connect requests.
    /// </summary>
    public class ComMessageFilterImpl : MarshalByRefObject, IDisposable, IMessageFilter
    {
        #region Private Data
        private bool _disposed;
        private IMessageFilter _oldFilter;
        private readonly bool _registerMessageFilter;
        #endregion

        #region ServerCalls
        // Return values for the server call.
        //
        // This call was handled by the message filter and succeeded
        //  by a mechanism other than normal dispatching.
        private const int ServercallIshandled = 0;
        //
        // Reject the incoming call
        private const int ServercallRejected = 1;
        //
        // Retry the call later
        private const int ServercallRetrylater = 2;
        #endregion

        #region Call Types
        // Specifies the type of incoming call.
        private const int CalltypeToplevel = 1;
        //
        private const int CalltypeNested = 2;
        //
        private const int CalltypeAsync = 3;
        //
        private const int CalltypeToplevelCallpending = 4;
        //
        private const int CalltypeAsyncCallpending = 5;
        #endregion

        #region PendingTypes
        // Specifies the type of pending call. A pending call is some period of time where we are stuck.
        // There are two types, one when we are sending a new non-nested call. The second is when we are
        // in the the the middle of a non-nested call. The values can be 1 or 2.
        private const int PendingtypeToplevel = 1;
        //
        private const int PendingtypeNested = 2;
        #endregion

        #region Response to Pending Message
        // Value the MessagePending method returns
        //
        // Cancel the outgoing call.
        private const int PendingmsgCancelcall = 0;
        //
        // Wait , but do not process, for the response to the call.
        private const int PendingmsgWaitnoprocess = 1;
        //
        // Wait for the response and process the Windows messages normally.
        private const int PendingmsgWaitdefprocess = 2;
        #endregion

        #region Public Methods
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="registerMessageFilter">
        /// TRUE if the COM message filter should be registered with the operating system.
        /// </param>
        public ComMessageFilterImpl( bool registerMessageFilter )
        {
            _registerMessageFilter = registerMessageFilter;
            if(_registerMessageFilter)
            {
                // registering OleMessageFilter in a MTA process
                // would cause deadlocks
                var threadType = Thread.CurrentThread.GetApartmentState();
            }
        }

        /// <summary>
        /// Clean up the message filter object
        /// </summary>
        public void Dispose()
        {
            if(_disposed)
            {
                return;
            }

            _disposed = true;

            if(_registerMessageFilter)
            {
                if(Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                {
                    // setting back the original filter
                    // will only work in STAs
                    _oldFilter = null;
                }
            }
        }
        #endregion

        #region Unsupported Members
        public override Object InitializeLifetimeService()
        {
            return null;
        }
        #endregion

        #region IMessageFilter Implementation
        /// <summary>
        /// MSDN:  
        /// The HandleInComingCall method is called by the RPC when a call comes to this server. The message filter can
        /// only respond, it can never change the flow, and it cannot initiate a call.
        /// The filter can return one of three values:
        /// SERVERCALL_ISHANDLED, which indicates the message was handled and no more processing is required.
        /// SERVERCALL_REJECTED, which indicates the message was not handled, but the response was returned to the caller.
        /// SERVERCALL_RETRYLATER, which indicates that the message was not handled, and will either respond later
        /// or the caller should retry later. The RetryRejectedCall function will be called if the message has not been
        /// handled.
        /// </summary>
        /// <param name="dwCallType"> Specifies the type of incoming call </param>
        /// <param name="threadIdCaller"> Whatever the caller sends in IMessageFilter::MessagePending(threadId) </param>
        /// <param name="dwTickCount"> (Unused) the number of miliseconds since the sending thread sent this message </param>
        /// <param name="lpInterfaceInfo"> (Unused) whatever the caller sends to CoSetCallState </param>
        /// <returns> 
        /// SERVERCALL_ISHANDLED (0)
        /// SERVERCALL_REJECTED (1)
        /// SERVERCALL_RETRYLATER (2),
        /// </returns>
        int IMessageFilter.HandleInComingCall( int dwCallType, IntPtr threadIdCaller, int dwTickCount,
                                       IntPtr lpInterfaceInfo )
        {
            switch(dwCallType)
            {
                // asynchronous calls are handled normally
                case CalltypeAsyncCallpending:
                case CalltypeAsync:
                    return ServercallIshandled;
                // top level calls are handled normally
                case CalltypeToplevel:
                    return ServercallIshandled;
                default:
                    return ServercallRejected;
            }
        }

        /// <summary>
        /// This method is called when a call was rejected by the callee.
        /// </summary>
        /// <param name="threadIdCallee"> whatever callee sends to IMessageFilter::MessagePending </param>
        /// <param name="dwTickCount">  number of milliseconds since the sending thread send the message</param>
        /// <param name="dwRejectType"> Specifies the type of rejected call </param>
        /// <returns> a positive value representing milliseconds - COM waits this much before starting a retry
        /// -1, which indicates the call should be cancelled
        /// -2, which means cancel immediately, without displaying any user interface,
        /// </returns>
        int IMessageFilter.RetryRejectedCall( IntPtr threadIdCallee, int dwTickCount, int dwRejectType )
        {
            if(dwRejectType == ServercallRejected)
            {
                return -1;
            }
            return 99;
        }

        /// <summary>
        /// This method is called when a Windows message arrives while an outgoing COM call is pending.
        /// </summary>
        /// <param name="threadIdCallee">  unique thread identifier </param>
        /// <param name="dwTickCount">  number of milliseconds since the call was made</param>
        /// <param name="dwPendingType"> Specifies the type of pending call. </param>
        /// <returns> one of the following values from the PENDINGMSG
        /// 
        /// PENDINGMSG_CANCELCALL (0),
        /// PENDINGMSG_WAITNOPROCESS (1),
        /// PENDINGMSG_WAITDEFPROCESS (2),
        /// </returns>
        int IMessageFilter.MessagePending( IntPtr threadIdCallee, int dwTickCount, int dwPendingType )
        {
            return PendingmsgWaitnoprocess;
        }
        #endregion

        #region External COM Library
        //Extended COM functions:
        //Registers an implementation of the IMessageFilter interface.
        [DllImport( "ole32.dll" )]
        private static extern int CoRegisterMessageFilter( IMessageFilter lpMessageFilter,
                                                           out IMessageFilter lplpMessageFilter );
        #endregion
    }
}
