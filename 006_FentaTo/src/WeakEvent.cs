/*
 * Implements an event whose subscribers are held only through weak references. WeakEvent keeps a
 * list of WeakDelegate entries, each storing the handler's target weakly together with its
 * MethodInfo. Raising builds a delegate for each live entry and invokes it dynamically, while
 * entries whose target has been collected are dropped. TEventHandler must be a delegate type,
 * because handlers are cast to Delegate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FentaTo.Log;

namespace FentaTo
{    
    public class WeakEvent<TEventHandler>
    {
        private List<WeakDelegate<TEventHandler>> Handlers = new List<WeakDelegate<TEventHandler>>();

        public WeakEvent()
        {

        }

        public void AddHandler(TEventHandler handler)
        {
            var del = (Delegate)(object)handler;
            Handlers.Add(new WeakDelegate<TEventHandler>(del));
        }

        public void RemoveHandler(TEventHandler handler)
        {
            // Removes every entry that matches the handler's target and method, and purges dead
            // entries on the way.
            Handlers.RemoveAll(wd => !wd.IsAlive || wd.Equals(handler));
        }

        public void Raise()
        {
            // Iterates backward so that RemoveAt on a dead entry does not shift entries still
            // waiting to be visited.
            for (int i = Handlers.Count - 1; i >= 0; --i)
            {
                WeakDelegate<TEventHandler> wd = Handlers[i];
                if (wd.IsAlive)
                {                    
                    wd.Invoke();
                }
                else
                {
                    Handlers.RemoveAt(i);
                    Logs.Log(Logs.LogLevel.Trace, "Removing dead delegate handler: {0}", wd.ToString());
                }
            }
        }

        /// <summary>
        /// Arguments pass through DynamicInvoke, so their count and types must match
        /// TEventHandler's signature: one EventArgs here, sender and EventArgs in the next
        /// overload.
        /// </summary>
        public void Raise(EventArgs e)
        {
            for (int i = Handlers.Count - 1; i >= 0; --i)
            {
                WeakDelegate<TEventHandler> wd = Handlers[i];
                if (wd.IsAlive)
                {
                    wd.Invoke(e);
                }
                else
                {
                    Handlers.RemoveAt(i);
                    Logs.Log(Logs.LogLevel.Trace, "Removing dead delegate handler: {0}", wd.ToString());
                }
            }
        }

        public void Raise(object sender, EventArgs e)
        {
            for (int i = Handlers.Count - 1; i >= 0; --i)
            {
                WeakDelegate<TEventHandler> wd = Handlers[i];
                if (wd.IsAlive)
                {
                    wd.Invoke(sender, e);
                }
                else
                {
                    Handlers.RemoveAt(i);
                    Logs.Log(Logs.LogLevel.Trace, "Removing dead delegate handler: {0}", wd.ToString());
                }
            }
        }
    }

    class WeakDelegate<TDelegate> : IEquatable<TDelegate>
    {
        private WeakReference TargetReference;
        private MethodInfo TargetMethod;

        public WeakDelegate(Delegate method)
        {
            // Static methods have no target, so TargetReference stays null and such an entry never
            // counts as dead.
            if (method.Target != null)
                TargetReference = new WeakReference(method.Target);
            else
                TargetReference = null;

            TargetMethod = method.Method;
        }

        private Delegate GetDelegateInternal()
        {
            if (TargetReference != null)
            {
                // A fresh delegate is built for each call from the weakly held target and the
                // stored method, so no strong reference to the target outlives the invocation.
                return Delegate.CreateDelegate(typeof(TDelegate), TargetReference.Target, TargetMethod);
            }
            else
            {
                return Delegate.CreateDelegate(typeof(TDelegate), TargetMethod);
            }
        }

        public bool IsAlive
        {
            get
            {
                return (TargetReference == null || TargetReference.IsAlive);
            }
        }

        public bool Equals(TDelegate other)
        {
            var del = (Delegate)(object)other;
            if (del == null) return false;
            // Targets match when both are null, or when the weak target is still alive and is the
            // very same object as the other delegate's target. A collected target never matches.
            bool sameTarget = (del.Target == null || TargetReference == null)
                ? (del.Target == null && TargetReference == null)
                : (TargetReference.Target != null && ReferenceEquals(del.Target, TargetReference.Target));
            return sameTarget && del.Method.Equals(TargetMethod);
        }

        internal void Invoke(params object[] args)
        {
            var del = (Delegate)(object)GetDelegateInternal();
            del.DynamicInvoke(args);
        }

        internal void Invoke()
        {
            var del = (Delegate)(object)GetDelegateInternal();
            del.DynamicInvoke();
        }

        public override string ToString()
        {
            return TargetMethod.ToString();
        }
    }
}
