/*
 * Keeps one process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * raises DomainUnload or ProcessExit. AddHandler and the unload callback take the same static
 * lock, so another thread cannot push a handler while the stack is being run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;
        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [PrePrepareMethod, SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            lock (@lock)
            {
                // Enumerating a Stack goes from top to bottom, so handlers run in reverse order of
                // registration.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
        }


        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            lock (@lock)
            {
                // Prepares the delegate for a constrained execution region before it is stored, so
                // it is ready when the unload callback runs it.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
        }
    }
}
