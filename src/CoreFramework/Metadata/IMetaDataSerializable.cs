using CoreFramework.Json;

namespace CoreFramework
{
    /// <summary>
    /// An item of metadata, keyed by its ID.
    /// </summary>
    public interface IMetaDataSerializable : ISerializable
    {
        string m_id { get; }
    }

    public enum LoaderBehaviour
    {
        LoadAllDelayed
    }

    public enum FileType
    {
        SingleFile
    }
}
