namespace Ixberex
{
    /// <summary>
    /// The input module: it brings up InputMgr, so touches reach the observers from the start.
    /// </summary>
    public class InputModule : AbstractModule
    {
        protected override void OnComAwake()
        {
            base.OnComAwake();
            TMonoSingleton<InputMgr>.S.IsDragEnabled = true;
        }
    }
}
