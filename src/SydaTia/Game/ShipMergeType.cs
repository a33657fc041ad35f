/*
 * Three values whose ints follow declaration order, BuyNewShip 0 through FirstMergeNewShip 2, so
 * inserting a member shifts the ones after it.
 */
namespace SydaTia.Game
{
    public enum ShipMergeType
    {
        BuyNewShip,
        MergeNewShip,
        FirstMergeNewShip,
    }
}
