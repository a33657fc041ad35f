/*
 * A start-up step that does all its work in one OnBegin call. It loads the ad data, attaches four
 * components to GameMgr and initialises several singleton services in a fixed sequence. Then it
 * reports itself finished.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class InitModuleNode : ExecuteNode
    {
        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);

            TSingleton<AdsMgr>.S.InitAllAdData();

            GameMgr.S.AddCom<UIDataModule>();
            GameMgr.S.AddCom<InputModule>();
            GameMgr.S.AddCom<CommonResModule>();
            GameMgr.S.AddCom<GuideModule>();

            TSingleton<ColorModule>.S.Init();
            TSingleton<SignSystem>.S.InitSignSystem();
            TSingleton<SecurityMgr>.S.DoSecurityChecker();
            TSingleton<PurchaseModule>.S.Init();

            // Set only after every call above has returned. If one of them throws, the node is
            // never marked finished.
            isFinish = true;
        }
    }
}
