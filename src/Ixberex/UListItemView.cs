using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Base of a list cell that USimpleListView makes from its item view and hands to the cell
    /// renderer.
    /// </summary>
    public class UListItemView : MonoBehaviour
    {
    }
}
