using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 这个控制器可以绑定到View 上
    /// </summary>
    public abstract class EntityController : EventObj
    {
        /// <summary>
        /// Subclasses get Init inside Awake, after the base EventObj setup; a subclass may run it
        /// again (ShipController does when its ship index is set).
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        protected abstract void Init();
    }
}
