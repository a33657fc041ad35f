using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 实体视图类
    /// </summary>
    [RequireComponent(typeof(EntityController))]
    public class EntityView : MonoBehaviour
    {
    }

}
