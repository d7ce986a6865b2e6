/*
 * Stand-in for the .NET Compact Framework's Microsoft.WindowsCE.Forms (MessageWindow, Message), which
 * exists only on Windows CE devices. MessageWindow is backed by a NativeWindow whose handle is created on
 * the first read of Hwnd, so a derived class has set its own fields before its WndProc sees a message.
 */
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	public struct Message
	{
		public IntPtr HWnd;
		public int Msg;
		public IntPtr WParam;
		public IntPtr LParam;
		public IntPtr Result;
	}

	public class MessageWindow
	{
		private Window window;

		public IntPtr Hwnd
		{
			get
			{
				if (window == null)
				{
					window = new Window(this);
					window.CreateHandle(new CreateParams());
				}
				return window.Handle;
			}
		}

		protected virtual void WndProc(ref Message m)
		{
		}

		private class Window : NativeWindow
		{
			private readonly MessageWindow owner;

			public Window(MessageWindow owner)
			{
				this.owner = owner;
			}

			protected override void WndProc(ref System.Windows.Forms.Message m)
			{
				Message msg = new Message { HWnd = m.HWnd, Msg = m.Msg, WParam = m.WParam, LParam = m.LParam, Result = m.Result };
				owner.WndProc(ref msg);
				m.Result = msg.Result;
			}
		}
	}
}
