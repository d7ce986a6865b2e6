/*
 * Carries a Windows CE window message as event data: the constructor copies Msg, WParam, LParam
 * and Result into fields that the properties read or overwrite.
 */
namespace Common
{
	using System;
	using Microsoft.WindowsCE.Forms;

	public class MessageEventArgs : System.EventArgs
	{
		private IntPtr result = IntPtr.Zero;
		private int msg = 0;
		private IntPtr wParam = IntPtr.Zero;
		private IntPtr lParam = IntPtr.Zero;

		/// <summary>
		/// Because the values are copied, setting a property changes only this object, not the
		/// message passed in.
		/// </summary>
		public MessageEventArgs(Microsoft.WindowsCE.Forms.Message msg)
		{
			this.msg = msg.Msg;
			this.wParam = msg.WParam;
			this.lParam = msg.LParam;
			this.result = msg.Result;
		}

		public int Msg
		{
			get
			{
				return msg;
			}
			set
			{
				msg = value;
			}
		}
	
		public IntPtr WParam
		{
			get
			{
				return wParam;
			}
			set
			{
				wParam = value;
			}
		}

		public IntPtr LParam
		{
			get
			{
				return lParam;
			}
			set
			{
				lParam = value;
			}
		}

		public IntPtr Result
		{
			get
			{
				return result;
			}
			set
			{
				result = value;
			}
		}
	}
}
