/*
 * Holds a set of logger providers using copy-on-write: Add and Remove build a new HashSet under a
 * lock and swap it in, so GetProviders can hand out the current set without locking and a caller
 * enumerating it never sees that set change underneath.
 */
using System;
using System.Collections.Generic;

namespace FentaTo.Log
{
    class ExternalProviders
    {
        private readonly object Locker = new object();
        private HashSet<ILoggerProvider> Providers = new HashSet<ILoggerProvider>();

        public IEnumerable<ILoggerProvider> GetProviders()
        {
            // Я его меняю в блоке lock, поэтому достаточно просто вернуть
            return Providers;
        }


        public void Add(ILoggerProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            lock (Locker)
            {
                // A duplicate provider is ignored, leaving the current set in place.
                if (Providers.Contains(provider)) return;
                // Copy-on-write - меняем копию вместо самого хэша
                Providers = new HashSet<ILoggerProvider>(Providers) { provider };
            }
        }

        public bool Remove(ILoggerProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            lock (Locker)
            {
                if (!Providers.Contains(provider)) return false;
                // Copy-on-write - меняем копию вместо самого хэша
                Providers = new HashSet<ILoggerProvider>(Providers);
                // Returns true here, since the provider was just found and the copy still holds
                // it.
                return Providers.Remove(provider);
            }
        }
    }
}
