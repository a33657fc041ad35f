namespace Ixberex
{
    /// <summary>
    /// Parses the raw bytes of one table file into the table's rows.
    /// </summary>
    public delegate void DTableOnParse(byte[] fileData);
}
