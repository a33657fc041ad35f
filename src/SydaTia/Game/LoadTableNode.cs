/*
 * A start-up step that adds TableModule in OnBegin. It then checks the module on every OnExecute
 * until the table-load flag turns true.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class LoadTableNode : ExecuteNode
    {
        TableModule m_TableModule;
        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            m_TableModule = GameMgr.S.AddCom<TableModule>();
        }

        public override void OnExecute()
        {
            // Copies the flag on each call. The node stays unfinished for as long as the tables
            // are still loading.
            isFinish = m_TableModule.isTableLoadFinish;
        }
    }
}
