/*
 * One talent button with a level counter and three states. TalentBtnMgr calls Init with the saved
 * state and levels, and the button then updates itself from OnAddTalentLevel events. Its own
 * talent gains a level, and a locked talent whose prerequisite reaches the needed level turns
 * unlocked and sends OnTalentUnlocked for the bars. A click marks the button selected and opens
 * the tip panel for its type.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class TalentBtn : EventObj
    {
        public enum BtnState
        {
            Locked,
            Unlocked,
            MaxLevel
        }

        public TalentData.TalentType m_TalentType;
        public Image iconImage;
        public Image newUnlock;
        public GameObject selectedObj;
        public Text pointCountText;

        private TalentPanel m_TalentPanel;

        /// <summary>
        /// Changed only through SetState; TalentBarMgr reads it through BtnCurState.
        /// </summary>
        private BtnState m_BtnState;

        private int m_CurLevel;
        private int m_MaxLevel;

        private string m_BgMaxLevelImageName = "Talent_icon_bg3";
        private string m_BgUnlockedImageName = "Talent_icon_bg2";

        public BtnState BtnCurState
        {
            get
            {
                return m_BtnState;
            }
        }

        public void Init (BtnState state, int curLevel, int maxLevel)
        {
            m_CurLevel = curLevel;
            m_MaxLevel = maxLevel;
            InitWidgets ();
            SetState (state);
        }

        private void InitWidgets ()
        {
            SetSelected (false);
            GetComponent<Button> ().onClick.AddListener (() => 
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK,string.Empty));
                HandleClick ();
            });
            SetLevelText ();
            // The icon asset name is Talent_ followed by the enum member's name.
            iconImage.sprite = LoadImageSprite ("Talent_" + m_TalentType.ToString());
            iconImage.SetNativeSize ();
        }

        private void HandleClick ()
        {
            // The TalentPanel is looked up on the first click and cached for later clicks.
            if (m_TalentPanel == null)
            { 
                m_TalentPanel = FindObjectOfType<TalentPanel> ();
            }
            SetSelected (true);
            m_TalentPanel.m_TalentTipPanel.Show (m_TalentType, this);
        }

        /// <summary>
        /// The level is clamped at the maximum: 4 of 5 plus 1 gives 5 and switches to MaxLevel
        /// once. Below the maximum the state is set to Unlocked.
        /// </summary>
        private void AddCurLevel (int delta)
        {
            m_CurLevel += delta;
            if(m_CurLevel >= m_MaxLevel)
            {
                m_CurLevel = m_MaxLevel;
                if (!(m_BtnState == BtnState.MaxLevel))
                {
                    SetState (BtnState.MaxLevel);
                }
            }
            else
            {
                SetState (BtnState.Unlocked);
            }
            SetLevelText ();
        }

        private void SetLevelText ()
        {
            // Renders the level as, for example, 3/5 inside a colour tag.
            pointCountText.text = string.Format ("<color=#{0}>{1}</color>", "1C285EFF", m_CurLevel + "/" + m_MaxLevel);
        }

        /// <summary>
        /// In Unlocked at level 0 it shows the new-unlock marker and keeps the background. From
        /// level 1 on it swaps in the unlocked background and hides the marker. MaxLevel sets its
        /// own background.
        /// </summary>
        private void SetState(BtnState state)
        {
            m_BtnState = state;
            switch (m_BtnState)
            {
                case BtnState.Unlocked:
                    iconImage.color = new Color (1, 1, 1, 1);
                    if (m_CurLevel < 1)
                    {
                        newUnlock.enabled = true;
                    }
                    else
                    {
                        GetComponent<Image>().sprite = LoadImageSprite(m_BgUnlockedImageName);
                        newUnlock.enabled = false;
                    }
                    break;
                case BtnState.MaxLevel:
                    iconImage.color = new Color (1, 1, 1, 1);
                    GetComponent<Image>().sprite = LoadImageSprite(m_BgMaxLevelImageName);
                    break;
            }
        }

        /// <summary>
        /// Loads the texture synchronously and wraps the whole texture in a new sprite pivoted at
        /// its centre; each call allocates a loader and creates a new sprite.
        /// </summary>
        private Sprite LoadImageSprite (string name)
        {
            ResLoader loader = ResLoader.Allocate("TalentBtnBgLoader");
            Texture2D texture = loader.LoadSync(name) as Texture2D;
            Sprite sprite = Sprite.Create(texture,new Rect (0, 0, texture.width, texture.height),new Vector2(0.5f, 0.5f));
            return sprite;
        }

        protected override void SetInterestEvent()
        {
            m_InterestEvents = new int[] { (int)EventID.OnAddTalentLevel };
        }

        public override void HandleEvent(int eventId, params object[] param)
        {
            base.HandleEvent(eventId, param);
            if (eventId.Equals((int)EventID.OnAddTalentLevel))
            {
                // Expects two ints: the talent that gained a level and its new level.
                if(param ==null || param.Length != 2)
                {
                    Log.e("Handle msg : OnAddTalentLevel, but param error");
                    return;
                }
                int talentId = (int)param[0];
                int updatedTalentLevel = (int)param[1];
                bool beenUpgraded = talentId == (int)m_TalentType;
                if (beenUpgraded)
                {
                    AddCurLevel(1);
                }
                else
                {
                    bool beingUnlocked = false;
                    int dependedTalentId = TMonoSingleton<TalentBtnMgr>.S.GetDependedTalentId(m_TalentType);
                    int dependedTalentNeedLevel = TMonoSingleton<TalentBtnMgr>.S.GetDependedTalentNeedLevel(m_TalentType);
                    // Compares the updated level plus one with the requirement, e.g. requirement 3
                    // unlocks when the sent level is 2. Only a locked talent unlocks.
                    beingUnlocked = m_BtnState == BtnState.Locked && talentId.Equals(dependedTalentId) &&updatedTalentLevel+1 >= dependedTalentNeedLevel;
                    if (beingUnlocked)
                    {
                        SetState(BtnState.Unlocked);
                        // The type is sent as an int, the form TalentBarMgr unboxes.
                        SendEvent(EventID.OnTalentUnlocked,(int)m_TalentType);
                    }
                }
            }
        }

        public void SetSelected(bool selected)
        {
            selectedObj.SetActive(selected);
        }
    }
}
