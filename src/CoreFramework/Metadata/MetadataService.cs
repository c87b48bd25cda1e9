using System;
using System.Collections.Generic;

namespace CoreFramework
{
    /// <summary>
    /// Holds one loader per item type. A registered loader starts loading at once.
    /// </summary>
    public class MetadataService : Service
    {
        private readonly Dictionary<Type, object> m_loaders = new Dictionary<Type, object>();

        public void RegisterLoader<T>(MetadataDownloader<T> loader) where T : class, IMetaDataSerializable
        {
            m_loaders[typeof(T)] = loader;
            loader.Load();
        }

        public MetadataDownloader<T> GetLoader<T>() where T : class, IMetaDataSerializable
        {
            object loader;
            return m_loaders.TryGetValue(typeof(T), out loader) ? (MetadataDownloader<T>)loader : null;
        }
    }
}
