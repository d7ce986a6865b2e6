/*
 * Declares a disposable loader that is first initialized and then given a COM sink pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Common.COM
{
	[ComVisible(false)]
	public interface IComObjectLoader : IDisposable
	{
		void Initialize();
		void SetComSink(IntPtr/*(IUnknown*)*/ iUnknownSinkPtr);
	}
}
