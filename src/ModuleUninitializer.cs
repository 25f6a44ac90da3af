/*
 * Keeps one process-wide stack of EventHandler callbacks and runs them all when the current
 * AppDomain unloads or the process exits. The static constructor creates the lock and then the
 * single instance, whose constructor subscribes SingletonDomainUnload to both events. AddHandler
 * pushes under the shared lock and the unload callback enumerates under the same lock, so by Stack
 * order the most recently added handler runs first.
 */
using System;
using System.Collections;
using System.Runtime.ConstrainedExecution;

namespace TreeLibrary
{
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Shared by AddHandler and SingletonDomainUnload so a push cannot interleave with the
        /// enumeration; it is assigned before the instance is created.
        /// </summary>
        static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                // lockTaken becomes true only once the monitor is held, which lets the finally
                // exit only a lock that was actually taken.
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler's target method ahead of time so it can be invoked from the
                // unload callback without just-in-time preparation.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                base.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(@lock);
                }
            }
        }
        [System.Security.SecurityCritical]
        static ModuleUninitializer()
        {
            ModuleUninitializer.@lock = new object();
            ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
            AppDomain currentDomain = System.AppDomain.CurrentDomain;
            currentDomain.DomainUnload += eventHandler;
            currentDomain.ProcessExit += eventHandler;
        }

        [System.Security.SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    // If a handler throws, the remaining handlers are skipped and the exception
                    // propagates after both finally blocks release the enumerator and the lock.
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current).Invoke(source, arguments);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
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
