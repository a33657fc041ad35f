using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 这个控制器可以绑定到View 上
    /// </summary>
    public abstract class EntityController : EventObj
    {
        /// <summary>
        /// Subclasses get Init exactly once, inside Awake, after the base EventObj setup.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        protected abstract void Init();
    }
}
