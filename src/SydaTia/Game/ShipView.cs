/*
 * An EntityView for ships that adds nothing to its base class.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class ShipView : EntityView
    {

    }

}
