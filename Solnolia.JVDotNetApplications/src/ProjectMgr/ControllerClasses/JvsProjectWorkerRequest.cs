/*
 * Carries one queued request for the project worker. It records a service type and either a
 * project event or a hardware event, plus the argument the handler expects. The project-event and
 * hardware-event constructors fix the service type. The params constructor stores its whole
 * argument list as the argument, which is how file-system requests carry the sender and the event
 * args.
 */
using System.Runtime.InteropServices;

using Solnolia.Common.Components.AsyncService;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses
{
	[ComVisible(false)]
	internal class JvsProjectWorkerRequest : AsyncServiceRequest
	{
		#region [Members]

		private readonly SupportedProjectEvent _pEv;
		private readonly SupportedHardwareEvent _hwEv;
		private readonly JvsProjectWorkerServiceType _type;

		#endregion

		#region [Constructor]

		public JvsProjectWorkerRequest(JvsProjectWorkerServiceType serviceType, params object[] argList)
		{
			_type = serviceType;
			// The whole params array is stored, so calling this with sender and e yields an object
			// array of those two.
			_args = argList;
		}

		public JvsProjectWorkerRequest(SupportedProjectEvent projectEvent)
		{
			_pEv = projectEvent;
			_type = JvsProjectWorkerServiceType.ProcessProjectMgrEvent;
			// Leaves the event field that belongs to the other kind of request at its default
			// value.
			_args = null;
		}

		public JvsProjectWorkerRequest(SupportedProjectEvent projectEvent, object arg)
		{
			_pEv = projectEvent;
			_type = JvsProjectWorkerServiceType.ProcessProjectMgrEvent;
			_args = arg;
		}

		public JvsProjectWorkerRequest(SupportedHardwareEvent hwEvent, object arg)
		{
			_hwEv = hwEvent;
			_type = JvsProjectWorkerServiceType.ProcessHwMgrEvent;
			_args = arg;
		}

		#endregion

		#region [Properties]

		public SupportedProjectEvent ProjectEvent
		{
			get { return _pEv; }
		}

		public SupportedHardwareEvent HardwareEvent
		{
			get { return _hwEv; }
		}

		public JvsProjectWorkerServiceType GetServiceType
		{
			get { return _type; }
		}

		#endregion
	}
}
