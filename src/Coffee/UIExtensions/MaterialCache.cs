/*
 * Shares one material among every user that registers the same hash, counting references so the
 * entry is dropped when the last user lets go. Register and Unregister must be called in pairs on
 * the static list; an entry stays listed until its count reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

namespace Coffee.UIExtensions
{
    /// <summary>
    /// Material cache.
    /// </summary>
    public class MaterialCache
    {
        ////////////////////////////
        // Static members.
        public static List<MaterialCache> materialCache = new List<MaterialCache>();

        ////////////////////////////
        // Properties.
        public ulong hash { get; private set; }
        /// <summary>
        /// Number of Register calls for this hash not yet balanced by Unregister.
        /// </summary>
        public int referenceCount { get; private set; }
        public Texture texture { get; private set; }
        public Material material { get; private set; }


        ////////////////////////////
        // Methods.

        /// <summary>
        /// Register the specified hash, texture and material.
        /// </summary>
        public static MaterialCache Register(ulong hash, Texture texture, Func<Material> onCreateMaterial)
        {
            // Linear search by hash only, so on a hit the texture argument is ignored and the
            // stored texture and material are returned.
            var cache = materialCache.FirstOrDefault(x => x.hash == hash);
            if (cache != null) cache.referenceCount++;
            if (cache == null)
            {
                cache = new MaterialCache
                {
                    hash = hash,
                    texture = texture,
                    material = onCreateMaterial(),
                    referenceCount = 1
                };
                materialCache.Add(cache);
            }

            return cache;
        }

        /// <summary>
        /// Unregisters the cache.
        /// </summary>
        public static void Unregister(MaterialCache cache)
        {
            if (cache == null) return;

            cache.referenceCount--;
            // At zero the entry leaves the list and drops its references, so a later Register with
            // the same hash creates a fresh material.
            if (cache.referenceCount <= 0)
            {
                materialCache.Remove(cache);
                cache.material = null;
                cache.texture = null;
            }
        }
    }
}
