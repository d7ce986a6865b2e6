using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace Common
{
	/// <summary>
	/// Subclass provides a simple interface for subclassing a window
	/// for message events.
	/// </summary>
	public class Subclasser: IDisposable
	{
		private SubclasserMessageWindow messageWindow;
		private MessageEventHandler messageHandler=null;

		[DllImport("JVSystem.dll")]
		private static extern void Subclass(IntPtr subclassWindow, IntPtr messageWindow);
		[DllImport("JVSystem.dll")]
		private static extern void Unsubclass(IntPtr subclassWindow);

		private System.Collections.ArrayList windowHandles = new ArrayList();
	
		/// <summary>
		/// Constructs a new Subclasser object.
		/// </summary>
		public Subclasser()
		{
			messageWindow = new SubclasserMessageWindow(this);
		}
	
		/// <summary>
		/// Constructs a new Subclasser object and subclasses the specified window.
		/// </summary>
		/// <param name="hWindow">Window Handle to subclass.</param>
		public Subclasser(IntPtr hWindow): this()
		{
			AddWindow(hWindow);
		}

		/// <summary>
		/// Unsubclasses the windows subclassed by the object and releases 
        /// managed resources associated with this class.
		/// </summary>
		public void Dispose()
		{
			while(windowHandles.Count>0)
			{
				RemoveWindow((IntPtr)windowHandles[0]);
			}
		}

		/// <summary>
		/// Destructor to ensure resources are cleaned up.
		/// </summary>
		~Subclasser()
		{
			Dispose();
		}
		
		/// <summary>
		/// Event handler to handler the interception of the message.
		/// </summary>
		public event MessageEventHandler Message
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(
				 System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
				{ 
					messageHandler += value;
				}
			[System.Runtime.CompilerServices.MethodImplAttribute(
				 System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
				{ 
					messageHandler -= value;
				}
		}

		/// <summary>
		/// Returns the message window handle that is associated with the object.
		/// </summary>
		public IntPtr Hwnd
		{
			get
			{
				return messageWindow.Hwnd;
			}
		}

		/// <summary>
		/// Subclass the specified window.
		/// </summary>
		/// <param name="hWindow">Handle of the window to subclass</param>
		public void AddWindow(IntPtr hWindow)
		{
			try
			{
				windowHandles.Add(hWindow);
				Subclass(hWindow, messageWindow.Hwnd);
			}
			catch(Exception exc)
			{
				Debug.WriteLine(exc.ToString());
			}
		}

		/// <summary>
		/// Stop subclassing the specified window.
		/// </summary>
		/// <param name="hWindow">Handle of the window to unsubclass.</param>
		public void RemoveWindow(IntPtr hWindow)
		{
			try
			{
				windowHandles.Remove(hWindow);
				Unsubclass(hWindow);
			}
			catch(Exception exc)
			{
				Debug.WriteLine(exc.ToString());
			}
		}

		#region MessageWindow class.
		private class SubclasserMessageWindow: MessageWindow
		{
			private Subclasser subclasser;

			public SubclasserMessageWindow(Subclasser subclasser)
			{
				this.subclasser = subclasser;
			}

			protected override void WndProc(ref Message msg)
			{
				if (subclasser.messageHandler != null)
				{
					MessageEventArgs e = new MessageEventArgs(msg);
					subclasser.messageHandler(subclasser, e);
					msg.Msg = e.Msg;
					msg.WParam = e.WParam;
					msg.LParam = e.LParam;
					msg.Result = e.Result;
				}
			}
		}
		#endregion		
	}
}
