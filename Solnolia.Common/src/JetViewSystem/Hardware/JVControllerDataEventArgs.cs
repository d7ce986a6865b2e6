/*
 * Event arguments carrying one settable boolean Result. It is stored in a protected field that
 * subclasses can reach, and it is false until something sets it.
 */
using System;

namespace Solnolia.Common.JetViewSystem.Hardware
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JVControllerDataEventArgs : EventArgs
    {
        protected bool m_bResult;

        public bool Result
        {
            get { return m_bResult; }
            set { m_bResult = value; }
        }

        /// <summary>
        /// Default-Constructor.
        /// </summary>
        public JVControllerDataEventArgs()
        {
            m_bResult = false;
        }
    }
}
