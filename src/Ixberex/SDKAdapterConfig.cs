namespace Ixberex
{
    /// <summary>
    /// Set-up of one outside SDK: names the adapter class that the framework creates for it.
    /// </summary>
    [System.Serializable]
    public abstract class SDKAdapterConfig
    {
        public abstract string adapterClassName { get; }
    }
}
