/*
 * Keeps a process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. The static constructor creates the lock and then the single
 * instance, whose constructor subscribes SingletonDomainUnload to both events. AddHandler pushes
 * handlers under that lock, and the unload walks the stack under the same lock, so the most
 * recently added handler runs first.
 */
namespace CrtImplementationDetails
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections;
    using System.Runtime.ConstrainedExecution;
    using System.Security;
    using System.Threading;

    internal unsafe class ModuleUninitializer : Stack
    {
        // Static
        internal static ModuleUninitializer _ModuleUninitializer;
        private static readonly object @lock;

        // Methods

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref lockTaken);
                // Readies the handler for a constrained execution region before it is stored, so
                // it is prepared by the time the unload path calls it.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is created before the instance, so it exists by the time any handler can be
            // added.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [PrePrepareMethod, SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref lockTaken);
                // Enumerating a Stack yields items from the top, so handlers run in the reverse of
                // the order they were added.
                foreach (EventHandler handler in this)
                    handler(source, arguments);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }
    }
}
