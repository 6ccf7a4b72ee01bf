/*
 * Keeps one shared stack of cleanup handlers and runs them when the current application domain
 * unloads or the process exits. The static constructor creates the single instance, and that
 * instance's constructor subscribes SingletonDomainUnload to both events. AddHandler pushes
 * handlers, and the unload callback calls each stored handler with the event's source and
 * arguments. Both paths hold the same lock, so no handler can be pushed while the stack is being
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace UnmanagedInterop
{
    internal class ModuleUninitializer: Stack
    {
        /// <summary>
        /// Static, so AddHandler and the unload callback serialize on one monitor across the
        /// singleton.
        /// </summary>
        private static object @lock = new object();
        internal static ModuleUninitializer _ModuleUninitializer;
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                // This overload sets lockTaken only once the monitor is held, so the finally block
                // never exits a lock it did not get.
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler ahead of time so that it can be invoked during unload.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = this.SingletonDomainUnload;
            System.AppDomain.CurrentDomain.DomainUnload += handler;
            System.AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]
        [System.Runtime.ConstrainedExecution.PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // Stack enumerates from the top, so handlers run newest first: after A then B are
                // added, B runs before A.
                IEnumerator enumerator = GetEnumerator();
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            ((EventHandler)enumerator.Current).Invoke(source, arguments);
                        }
                    }
                    finally
                    {
                        disposable.Dispose();
                    }
                }
                else
                {
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current).Invoke(source, arguments);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(@lock);
                }
            }
        }
    }
}
