namespace Ixberex
{
    /// <summary>
    /// Base of a saved data part. A part calls SetDataDirty after every change; the
    /// DataClassHandler that owns the part writes it on its next auto-save and clears the mark.
    /// </summary>
    public class DataDirtyHandler
    {
        private bool m_IsDataDirty = false;

        public bool isDataDirty
        {
            get { return m_IsDataDirty; }
        }

        protected void SetDataDirty()
        {
            m_IsDataDirty = true;
        }

        public void ClearDataDirty()
        {
            m_IsDataDirty = false;
        }
    }
}
