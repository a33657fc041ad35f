/*
 * A start-up step that logs and finishes on its first OnExecute call.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class LoginNode : ExecuteNode
    {
        public override void OnExecute()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            isFinish = true;
        }
    }
}
