using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Finds the UI node a guide step points at.
    /// </summary>
    public interface IUINodeFinder
    {
        /// <summary>
        /// useCache: true returns the node found last time while it is alive; false searches again.
        /// Null when the node is not there.
        /// </summary>
        Transform FindNode(bool useCache);
    }
}
