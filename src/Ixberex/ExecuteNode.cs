namespace Ixberex
{
    /// <summary>
    /// One step of the start process. OnBegin runs once, then OnExecute on every step until
    /// isFinish is set; a node that sets it in OnBegin is done without OnExecute.
    /// </summary>
    public abstract class ExecuteNode
    {
        public bool isFinish { get; set; }

        public virtual void OnBegin()
        {
        }

        public virtual void OnExecute()
        {
        }
    }
}
