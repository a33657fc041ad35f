namespace Ixberex
{
    /// <summary>
    /// Holds the loader of the resources shared by the whole game.
    /// </summary>
    public class ResHolder : TSingleton<ResHolder>
    {
        private ResLoader m_Loader;

        public ResLoader loader
        {
            get { return m_Loader; }
        }

        public override void OnSingletonInit()
        {
            m_Loader = ResLoader.Allocate("ResHolder");
        }
    }
}
