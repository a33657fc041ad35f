/*
 * Builds the start-up chain by appending four nodes in order: environment setup, table loading,
 * module initialisation, then login.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class StartProcessModule : AbstractStartProcess {

        protected override void InitExecuteContainer()
        {
            Append(new InitEnvironmentNode());
            Append(new LoadTableNode());
            Append(new InitModuleNode());
            Append(new LoginNode());
        }
    }
}
