namespace Ixberex
{
    /// <summary>
    /// A panel's answer to the back key. UIMgr asks the open panels from the top down and stops at
    /// the first that blocks.
    /// </summary>
    public enum BackKeyCodeResult
    {
        /// <summary>The panel did nothing with the key; the panel below is asked next.</summary>
        NOT_PROCESS,
        /// <summary>The panel handled the key and no panel below is asked.</summary>
        PROCESS_AND_BLOCK,
    }
}
