using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CoreFramework
{
    public enum StringComparator
    {
        StartsWith
    }

    /// <summary>
    /// Fetches resources by ID. The studio's content server can't be had, so resources are the
    /// files under m_resourceFolder (an ID is the file's path relative to it, with '/').
    /// Answers arrive on a later frame; a missing resource answers null.
    /// </summary>
    public class ResourceDownloaderService : Service
    {
        /// <summary>
        /// Files here are read directly with System.IO, relative to the process base directory.
        /// </summary>
        public string m_resourceFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        private readonly Dictionary<string, Sprite> m_sprites = new Dictionary<string, Sprite>();

        public void RequestText(string resourceID, Action<string> callback)
        {
            // Deferred to a later frame, so callers never get the answer synchronously while a
            // director exists.
            GlobalDirector.CallAfterSeconds(0f, () =>
            {
                string path = GetPath(resourceID);
                callback.SafeInvoke(path != null ? File.ReadAllText(path) : null);
            });
        }

        public void RequestNewSprite(string resourceID, Action<Sprite> callback)
        {
            GlobalDirector.CallAfterSeconds(0f, () => callback.SafeInvoke(LoadSprite(resourceID)));
        }

        public List<string> GetResourceIDs(string pattern, StringComparator comparator)
        {
            List<string> ids = new List<string>();
            if (Directory.Exists(m_resourceFolder))
            {
                foreach (string file in Directory.GetFiles(m_resourceFolder, "*", SearchOption.AllDirectories))
                {
                    // IDs always use '/' whatever the platform separator is, so they match the IDs
                    // callers pass back in.
                    string id = Path.GetRelativePath(m_resourceFolder, file).Replace('\\', '/');
                    // Ordinal, case-sensitive prefix match; an empty pattern matches every file.
                    if (id.StartsWith(pattern, StringComparison.Ordinal))
                    {
                        ids.Add(id);
                    }
                }
            }
            // Sorted ordinally, so the order doesn't depend on the file system.
            ids.Sort(StringComparer.Ordinal);
            return ids;
        }

        private string GetPath(string resourceID)
        {
            if (string.IsNullOrEmpty(resourceID))
            {
                return null;
            }
            string path = Path.Combine(m_resourceFolder, resourceID);
            if (!File.Exists(path))
            {
                Debug.LogWarning("ResourceDownloaderService: no resource " + resourceID);
                return null;
            }
            return path;
        }

        /// <summary>
        /// Reads the size from the PNG header; the pixels themselves are not needed.
        /// </summary>
        private Sprite LoadSprite(string resourceID)
        {
            Sprite sprite;
            // Cached per ID, so repeated requests share one Sprite.
            if (resourceID != null && m_sprites.TryGetValue(resourceID, out sprite))
            {
                return sprite;
            }
            string path = GetPath(resourceID);
            if (path == null)
            {
                return null;
            }
            byte[] bytes = File.ReadAllBytes(path);
            // 24 bytes cover the 8-byte PNG signature plus the IHDR length, type, width and height
            // fields.
            if (bytes.Length < 24)
            {
                return null;
            }
            // Big-endian 32-bit values at offsets 16 and 20, as IHDR stores them; for example,
            // bytes 00 00 01 00 give 256.
            int width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
            int height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            Texture2D texture = new Texture2D(width, height);
            // Covers the whole texture, with the pivot at the centre.
            sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            sprite.name = resourceID;
            m_sprites[resourceID] = sprite;
            return sprite;
        }
    }
}
