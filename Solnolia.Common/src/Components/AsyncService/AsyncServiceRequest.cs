/*
 * Carries a BasicServiceType and an optional argument object into the AsyncServiceBase queue. The
 * service interprets the type itself only for instances of exactly this class, while subclasses
 * are passed to its worker delegate.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.AsyncService
{
    [ComVisible(false)]
    public class AsyncServiceRequest : EventArgs
    {
        #region private

        /// <summary>
        /// type of request
        /// </summary>
        private readonly BasicServiceType _type;

        /// <summary>
        /// args object
        /// </summary>
        protected object _args;

        #endregion


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="type"></param>
        public AsyncServiceRequest(BasicServiceType type, object args)
        {
            _type = type;
            _args = args;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="type"></param>
        public AsyncServiceRequest(BasicServiceType type)
        {
            _type = type;
        }

        /// <summary>
        /// Leaves the type at its default value and Args null, for subclasses that fill _args
        /// themselves and are routed to the worker.
        /// </summary>
        protected AsyncServiceRequest()
        {
        }

        #region property

        /// <summary>
        /// gets the service type
        /// </summary>
        internal BasicServiceType GetServiceType
        {
            get { return _type; }
        }

        /// <summary>
        /// read only prop to s_args
        /// </summary>
        public object Args
        {
            get { return _args; }
        }

        #endregion
    }
}
