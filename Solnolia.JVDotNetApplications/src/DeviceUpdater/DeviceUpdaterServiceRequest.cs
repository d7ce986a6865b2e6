/*
 * Holds the operation type and argument array for one device updater request passed through the
 * asynchronous service. Args returns the same array object it was given.
 */
using System;
using Solnolia.Common.Components.AsyncService;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class DeviceUpdaterServiceRequest :AsyncServiceRequest
    {
        private readonly DeviceUpdaterServiceType _type;
        private Object[] _args;
        internal DeviceUpdaterServiceRequest(DeviceUpdaterServiceType type,Object[] args)
        {
            _type = type;
            _args = args;
        }

        internal DeviceUpdaterServiceType GetServiceType
        {
            get
            {
                return _type;
            }
        }

        internal object[] Args
        {
            get
            {
                return _args;
            }
        }

    }
}
