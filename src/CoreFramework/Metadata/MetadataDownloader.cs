using System.Collections.Generic;
using CoreFramework.Json;
using UnityEngine;

namespace CoreFramework
{
    /// <summary>
    /// Loads one metadata file through the ResourceDownloaderService and keeps its items by ID.
    /// OnDataLoaded triggers once the file has been handled (or failed to arrive).
    /// </summary>
    public abstract class MetadataDownloader<T> where T : class, IMetaDataSerializable
    {
        protected string m_resourceID;
        protected string m_dataPath;
        protected LoaderBehaviour m_loaderBehaviour;
        protected FileType m_fileType;

        private readonly Dictionary<string, T> m_items = new Dictionary<string, T>();

        public CallbackTrigger OnDataLoaded { get; private set; }

        protected MetadataDownloader()
        {
            OnDataLoaded = new CallbackTrigger();
        }

        internal void Load()
        {
            Init();
        }

        protected virtual void Init()
        {
            GlobalDirector.Service<ResourceDownloaderService>().RequestText(m_resourceID, OnFileDownloaded);
        }

        private void OnFileDownloaded(string text)
        {
            Dictionary<string, object> dictionary = text != null ? JsonWrapper.DeserializeDictionary(text) : null;
            if (dictionary != null)
            {
                HandleDownloadedDictionary(dictionary);
            }
            else
            {
                Debug.LogError("MetadataDownloader: no data in " + m_resourceID);
            }
            OnDataLoaded.Trigger();
        }

        protected abstract void HandleDownloadedDictionary(Dictionary<string, object> dictionary);

        protected bool IsLoaded(string id)
        {
            return m_items.ContainsKey(id);
        }

        /// <summary>
        /// The path names the item's own file when items come in several files; a single file gives string.Empty.
        /// </summary>
        protected void AddItem(T item, string path)
        {
            m_items[item.m_id] = item;
        }

        protected void RemoveItem(string id)
        {
            m_items.Remove(id);
        }

        public T GetItem(string id)
        {
            T item;
            return id != null && m_items.TryGetValue(id, out item) ? item : null;
        }

        public List<T> GetItems()
        {
            return new List<T>(m_items.Values);
        }
    }
}
