/*
 * Declares how an object turns itself into plain JSON-shaped data and back; JsonWrapper.Serialize
 * writes what Serialize returns.
 */
namespace CoreFramework.Json
{
    public interface ISerializable
    {
        object Serialize();
        void Deserialize(object data);
    }
}
