namespace Ixberex
{
    /// <summary>
    /// Recorder of changed data. The game only creates one (GameDataHandler.s_DataDirtyRecorder);
    /// the dirty marks themselves live on each DataDirtyHandler and are read by DataClassHandler.
    /// </summary>
    public class DataDirtyRecorder
    {
    }
}
