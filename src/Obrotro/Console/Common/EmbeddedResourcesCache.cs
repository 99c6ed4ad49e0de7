using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Obrotro.Console.Common.IconConverter;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Optimal caching utility for embedded resources
    /// </summary>
    public static class EmbeddedResourcesCache
    {
        /// <summary>
        /// Keyed by enum value. A concurrent dictionary, so reads outside the lock are safe while
        /// another thread adds; entries are only ever added, never removed.
        /// </summary>
        private static readonly IDictionary<Enum, EmbeddedResourceInfo> CachedDefaultIcons =
            new ConcurrentDictionary<Enum, EmbeddedResourceInfo>();

        public static EmbeddedResourceInfo GetEmbeddedResource(Enum embeddedResourceId)
        {
            if (!CachedDefaultIcons.ContainsKey(embeddedResourceId))
            {
                // The second ContainsKey check, done inside the lock, stops two threads that both
                // missed the cache from adding the same key twice.
                lock (CachedDefaultIcons)
                {
                    if (!CachedDefaultIcons.ContainsKey(embeddedResourceId))
                    {
                        CachedDefaultIcons.Add(embeddedResourceId,
                            EmbeddedResources.GetEmbeddedResource(embeddedResourceId));
                    }
                }
            }

            return CachedDefaultIcons[embeddedResourceId];
        }
    }
}
