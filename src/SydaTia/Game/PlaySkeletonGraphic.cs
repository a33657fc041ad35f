using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A skeleton animation on a UI graphic. Only held by a serialized field (PopEarnPanelBody);
    /// nothing calls into it.
    /// </summary>
    public class PlaySkeletonGraphic : MonoBehaviour
    {
    }
}
