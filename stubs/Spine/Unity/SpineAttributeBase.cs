// Stand-in for the Spine Unity runtime (Spine.Unity): base of the editor attributes that pick skeleton data.
using UnityEngine;

namespace Spine.Unity
{
    public abstract class SpineAttributeBase : PropertyAttribute
    {
        public string dataField = "";
        public string startsWith = "";
        public bool includeNone = true;
    }
}
