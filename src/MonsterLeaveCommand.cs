/*
 * Event command that, when its event fires, closes the clip, guide-words and guide-hand panels and
 * turns the WorldController's WorldInputHandler back on.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using SydaTia.Game;

public class MonsterLeaveCommand : EventCommand
{
    private string m_TypeName;
    private string m_EnumName;
    private List<int> m_EventList = new List<int>();

    protected override void HandleEvent(int key, params object[] param) {
        TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.UIClipPanel);
        TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.GuideWordsPanel);
        TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.GuideSpineHandPanel);
        // This runs after the panels close, so world input is enabled again once the guide UI is
        // gone.
        WorldController.S.GetComponent<WorldInputHandler>().IsEnabled = true;
    }
}
