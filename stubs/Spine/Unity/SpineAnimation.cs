// Stand-in for the Spine Unity runtime (Spine.Unity): marks a string field as an animation name (editor only).
namespace Spine.Unity
{
    public class SpineAnimation : SpineAttributeBase
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
        }
    }
}
