namespace CoreFramework
{
    /// <summary>
    /// Base of every service. Services are plain classes created by a ServiceSupplier.
    /// Initialise runs once after the director has registered all of its services.
    /// </summary>
    public abstract class Service
    {
        public virtual void Initialise()
        {
        }
    }
}
