// Stand-in for the Spine Unity runtime (Spine.Unity): marks a string field as an animation name (editor only).
using UnityEngine;

namespace Spine.Unity
{
    public class SpineAnimation : PropertyAttribute
    {
    }
}
