/*
 * Four values whose ints follow declaration order, Gold 0 through Locked 3, so inserting a member
 * shifts the ones after it.
 */
namespace SydaTia.Game
{
    public enum ButtonType
    {
        Gold,
        Diamond,
        Ad,
        Locked,
    }
}
