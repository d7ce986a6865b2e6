/*
 * Inside this namespace, Action names this enum rather than System.Action. None is zero.
 */
using System;

namespace Solnolia.Controls.ViewClasses.JVIPAddressControl
{
    internal enum Action
    {
        None, 
        Trim, 
        Home, 
        End
    }
}
