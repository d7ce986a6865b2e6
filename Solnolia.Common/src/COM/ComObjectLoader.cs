using System;
using System.Runtime.InteropServices;

namespace Solnolia.Common.COM
{
	/// <summary>
	/// Base of the components that the host creates through COM: it keeps the sink the host hands
	/// over with SetComSink and guards every call after Dispose.
	/// </summary>
	[ComVisible(false)]
	public abstract class ComObjectLoader : IComObjectLoader
	{
		/// <summary>
		/// Locks the sink and the disposed flag.
		/// </summary>
		protected readonly object _gate = new object();

		protected bool _disposed;

		/// <summary>
		/// The host's sink object, null until SetComSink.
		/// </summary>
		protected object _comSink;

		public virtual void Initialize()
		{
			HandleDisposed();
		}

		/// <summary>
		/// Takes the sink object behind the IUnknown pointer; IntPtr.Zero drops the sink.
		/// </summary>
		public virtual void SetComSink(IntPtr iUnknownSinkPtr)
		{
			HandleDisposed();
			lock (_gate)
			{
				ReleaseComSink();
				if (iUnknownSinkPtr != IntPtr.Zero)
				{
					_comSink = Marshal.GetObjectForIUnknown(iUnknownSinkPtr);
				}
			}
		}

		public virtual void Dispose()
		{
			lock (_gate)
			{
				if (_disposed)
				{
					return;
				}
				_disposed = true;
				ReleaseComSink();
			}
		}

		/// <summary>
		/// Throws ObjectDisposedException once the loader is disposed.
		/// </summary>
		protected void HandleDisposed()
		{
			lock (_gate)
			{
				if (_disposed)
				{
					throw new ObjectDisposedException(GetType().Name);
				}
			}
		}

		private void ReleaseComSink()
		{
			if (_comSink != null && Marshal.IsComObject(_comSink))
			{
				Marshal.ReleaseComObject(_comSink);
			}
			_comSink = null;
		}
	}
}
