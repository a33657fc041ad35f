/*
 * Settings tab that links the music and sound toggles to AudioMgr's enable flags and fills the
 * about text once at Init. Listeners are added on each open and all removed on close, so repeated
 * opens do not stack handlers.
 */
using SydaTia.Game;
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SetTab : TabBase
{
    [SerializeField]
    PlayerInfoPanel m_PlayerInfoPanel;
    [SerializeField]
    Toggle m_MusicToggle;
    [SerializeField]
    Toggle m_SoundToggle;
    [SerializeField]
    Image m_SoundOnImage;
    [SerializeField]
    Image m_SoundOffImage;
    [SerializeField]
    Image m_MusicOnImage;
    [SerializeField]
    Image m_MusicOffImage;
    [SerializeField]
    Text m_DescText;

    public override void Init()
    {
        base.Init();
        m_DescText.text = TDLanguageTable.Get("AboutText");
    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();
        // Each handler plays the click sound, shows the image that matches the new state and
        // stores that state in AudioMgr.
        m_MusicToggle.onValueChanged.AddListener((isOn) =>
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            m_MusicOffImage.enabled = !isOn;
            m_MusicOnImage.enabled = isOn;

            TMonoSingleton<AudioMgr>.S.isMusicEnable = isOn;
        });

        m_SoundToggle.onValueChanged.AddListener((isOn) =>
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            m_SoundOffImage.enabled = !isOn;
            m_SoundOnImage.enabled = isOn;

            TMonoSingleton<AudioMgr>.S.isSoundEnable = isOn;
        });

        m_PlayerInfoPanel.ShowTitle((int)InfoType.SET);
        // These lines run after the listeners exist. If the stored flag differs from the toggle,
        // Unity fires onValueChanged and the handler redraws the images. If they are equal, no
        // event fires and the images keep their last state.
        m_MusicToggle.isOn = TMonoSingleton<AudioMgr>.S.isMusicEnable;
        m_SoundToggle.isOn = TMonoSingleton<AudioMgr>.S.isSoundEnable;
    }

    public override void OnTabClose()
    {
        base.OnTabClose();
        m_MusicToggle.onValueChanged.RemoveAllListeners();
        m_SoundToggle.onValueChanged.RemoveAllListeners();
    }
}
