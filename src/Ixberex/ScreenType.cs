namespace Ixberex
{
    /// <summary>
    /// Screen shapes that need their own layout.
    /// </summary>
    public enum ScreenType
    {
        Normal,
        IPhoneX,
    }
}
