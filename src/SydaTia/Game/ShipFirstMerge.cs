/*
 * Plays the reveal sequence for a newly unlocked ship, and on close flies an experience icon from
 * the merge spot and plays a merge effect. OnPanelOpen takes the new ship id and position from
 * args and hides every part. 0.6 s later, CreatCurShip starts a chain of coroutines: the ship pops
 * in with particles and its speed and income bars fill. Then either a preview of the next ship
 * pops in followed by the close button, or just the close button when no next ship exists. Each
 * pop-in kills the previous tween before setting a scale and tweening to the next one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShipFirstMerge : AbstractPanel
    {
        
        /// <summary>
        /// Static, so it is shared by all instances and survives closing; only the very first close
        /// in the process sends the plain closed event.
        /// </summary>
        private static bool m_HasTriggered = false;
        #region 私有变量

        [SerializeField]
        private GameObject m_ProgressBar;
        

        [SerializeField]
        private Button m_CloseUIPanelBtn;
        

        [SerializeField]//船升级粒子
        private ParticleSystem m_ParticalSystemShipUp;
        [SerializeField]
        private RectTransform m_NewShipRectTrs;
        
        [SerializeField]
        private RectTransform m_UnKnowShipRectTrs;

        [SerializeField] private RectTransform m_CloseBtnRectTrs;
        
        [SerializeField]
        private Image m_ImgSpeedBar;

        [SerializeField]
        private Image m_ImgProfitBar;
        
        [SerializeField]
        private Image m_NewShipImg;
        
        [SerializeField]
        private Image m_UnKnowShipImg;
        
        //动画播放速度倍速
        private float m_AnimPlayTimeScale;
        //需要播放的新船只的id==>并非是需要升级的船只的ID
        //该ID == 新船的ID
        private int m_CurShipMergeId;
        /// <summary>
        /// World position where the merge happened; both the experience icon and the merge effect
        /// start here.
        /// </summary>
        private Vector3 m_CurNewShipMergePos;
        /// <summary>
        /// Keyframes the ship scale passes through, with one 0.3 s tween between each pair: 0.5 to
        /// 1.2, then 0.9, then 1.
        /// </summary>
        private static readonly Vector3[] m_SelfRectScaleChange = {new Vector3(0.5f, 0.5f, 0.5f), 
            new Vector3(1.2f, 1.2f, 1.2f),
            new Vector3(0.9f, 0.9f, 0.9f),
            Vector3.one
        };
        /// <summary>
        /// Starts at zero so that the preview grows out of nothing, overshoots to 1.2, then settles
        /// at 1.
        /// </summary>
        private static readonly Vector3[] m_UnKnowScaleChange = {
            Vector3.zero, 
            new Vector3(1.2f, 1.2f, 1.2f),
            Vector3.one
        };
        private static readonly Vector3[] m_CloseBtnScaleChange = {
            Vector3.zero, 
            new Vector3(1.2f, 1.2f, 1.2f),
            Vector3.one
        };


        //缩放间隔时间
        private float m_ScaleChangeTimeIntervel = 0.3f;
        //未知船只的间隔时间
        private float m_UnKnowShipTimeIntervel = 0.2f;

        
        
        private void OnEnable()
        {
            // Music resumes from the sound's completion callback, so it stays paused until the
            // unlock sound ends.
            TSingleton<MusicMgr>.S.PauseBgMusic();
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString<ConstType>(ConstType.SOUND_UNLOCKNSHIP),
                false,t =>
                {
                    TSingleton<MusicMgr>.S.ResumeBgMusic();
                });
        }
        #endregion
        
        #region 公有函数

        protected override void OnUIInit()
        {
            this.m_CloseUIPanelBtn.onClick.AddListener(CloseShipFirstMerge);
        }
        
        //进入面板这里只是调过去，将面板的相关调用放到这里
        protected override void OnPanelOpen(params object[] args)
        {
            TSingleton<EventSystem>.S.Send(EventID.OnNewShipUnlockedPanelOpen);
            Log.w("=======first merge panel======");
            // args[0] must be a boxed int and args[1] a boxed Vector3, or the casts throw.
            this.m_CurShipMergeId = (int) args[0];
            this.m_CurNewShipMergePos = (Vector3) args[1];
            Init();
            // Invoke looks the method up by its name string, so renaming CreatCurShip stops the
            // reveal from starting.
            Invoke("CreatCurShip",0.6f);
        }

        protected override void OnClose()
        {
            base.OnClose();
            Log.w("======first ship close======");
        }
        #endregion

        #region 私有函数

        private void Init()
        {
            m_NewShipRectTrs.gameObject.SetActive(false);
            m_ProgressBar.gameObject.SetActive(false);
            m_UnKnowShipRectTrs.gameObject.SetActive(false);
            m_CloseBtnRectTrs.transform.gameObject.SetActive(false);
        }
        
        

        /// <summary>
        /// Removes the listener that OnUIInit added, before the panel is destroyed.
        /// </summary>
        protected override void BeforeDestroy()
        {
            base.BeforeDestroy();
            this.m_CloseUIPanelBtn.onClick.RemoveListener(CloseShipFirstMerge);
        }

        /// <summary>
        /// 关闭界面移动特效头像到主界面
        /// </summary>
        private void CloseShipFirstMerge()
        {
            if (!m_HasTriggered)
            {
                //只触发一次
                SendEvent(EventID.OnNewShipUnlockedPanelClosed);
                m_HasTriggered = true;
            }
            else
            {
                //当玩家重复看到未知船，需求是不需要在触发这个事件
                SendEvent(EventID.OnNewShipUnlockedPanelClosedAgain);
            }
            
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK));

            GameObject expTrailEffGO = TSingleton<UILoader>.S.SpawnExpTrailEff();
            PlayerRewardTrail playerRewardTrail = expTrailEffGO.GetComponent<PlayerRewardTrail>();
            // The experience granted is the new ship's own mergeExp.
            int addExp = TDShipTable.GetData(m_CurShipMergeId).mergeExp;
            // SetPro takes a Vector2, so the z of the merge position is dropped.
            playerRewardTrail.SetPro(addExp,
                m_CurNewShipMergePos);
            
            // Parenting the effect to the main game panel keeps it alive after this panel closes
            // on the next line.
            TMonoSingleton<EffectMgr>.S.PlayEffByPro($"Partical_ship-merge",this.m_CurNewShipMergePos,Quaternion.identity,
                true, 0f, TMonoSingleton<ShipInUseMgr>.S.m_cMainGamePanel.transform);


            CloseSelfPanel();
        }

        
        /// <summary>
        /// 刚进入面板的时候，要先创建船头像并播放缩放动画
        /// </summary>
        private void CreatCurShip()
        {
            //载入船只图片
            m_NewShipImg.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(TDShipTable.GetShipData(m_CurShipMergeId).imageAsset);

            // Stopping by name only affects coroutines started by name, which is why the start
            // below also uses the string form; a repeated call therefore never runs two scale
            // sequences at once.
            StopCoroutine("IEShipScaleChange");
            StartCoroutine("IEShipScaleChange");
        }

        /// <summary>
        /// 船只缩放动画【间隔0.3s】
        /// </summary>
        /// <returns></returns>
        private IEnumerator IEShipScaleChange()
        {
            //播放船只升级对应的粒子
            PlayParticalUp();

            m_NewShipRectTrs.gameObject.SetActive(true);

            WaitForSeconds m_WaitForSeconds = new WaitForSeconds(m_ScaleChangeTimeIntervel);
            //这个地方使用for循环，在设置DoScale的时候会重设其值。引发问题==》当前值需要再次删除。否则会报错。
            //--》修改成while循环。设置好delta时间之后再执行增大，这样正好错位。来一次缩放
            int m_ScaleChangeTimes = 0;
            // Runs Length-1 times, tweening from each keyframe to the next: three 0.3 s steps,
            // about 0.9 s in all, before the bars start.
            while (m_ScaleChangeTimes < m_SelfRectScaleChange.Length - 1)
            {
                //第一次先杀死当前的间隔函数，在设置
                m_NewShipRectTrs.DOKill();
                // Setting the scale directly after DOKill pins the start of each step, even if the
                // previous tween had not finished.
                m_NewShipRectTrs.localScale = m_SelfRectScaleChange[m_ScaleChangeTimes];
                ++m_ScaleChangeTimes;
                m_NewShipRectTrs.DOScale(
                    m_SelfRectScaleChange[m_ScaleChangeTimes],
                    m_ScaleChangeTimeIntervel);
                
                
                //播放缩放动画
                yield return m_WaitForSeconds;
            }

            SetProgressBar();

            yield break;
        }

        /// <summary>
        /// 设置进度条
        /// </summary>
        private void SetProgressBar()
        {
            m_ProgressBar.gameObject.SetActive(true);
            StartCoroutine(IESetProgressBar());
        }

        /// <summary>
        /// 设置进度条逻辑==》利用升级船只数据设置进度条的显示
        /// </summary>
        /// <returns></returns>
        private IEnumerator IESetProgressBar()
        {
            //当前船只的
            if(m_CurShipMergeId<1001)
            {
                // An id below 1001 is only logged; the lookups below still run with it.
                Log.e("m_CurShipMergeId  = "+ m_CurShipMergeId);
            }
            // Display percentages are stored as whole numbers, so 80 becomes a fill of 0.8.
            var curSpeedDisplayPercent = TDShipTable.GetShipData(m_CurShipMergeId).speedDisplayPercent * 0.01f;
            var curIncomeDisplayPercent = TDShipTable.GetShipData(m_CurShipMergeId).incomeDisplayPercent * 0.01f;
            float tempValue = 0;
            WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
            // Advances 0.06 per frame regardless of frame time, so the bars fill over about 17
            // frames; the last pass sets them to about 0.96 of the target, because the next value,
            // 1.02, ends the loop.
            while (tempValue <= 1.0f)
            {
                m_ImgSpeedBar.fillAmount = Mathf.Lerp(0,curSpeedDisplayPercent,tempValue);
                m_ImgProfitBar.fillAmount = Mathf.Lerp(0,curIncomeDisplayPercent,tempValue);
                
                tempValue = tempValue + 0.06f;
                yield return waitForEndOfFrame;
            }

            //设置完毕进度条后需要加载显示出来船只动态图片
            //判断出该船只是否是最大的船只，如果是最大的船只==》只能显示关闭按钮
            //如果不是就显示出未知船==》关闭按钮
            if (m_CurShipMergeId+1>=TDShipTable.GetMaxShipId())
            {
                // Reached when the new ship id plus one reaches the max id: with a max of 1030,
                // ship 1029 shows only the close button, while ship 1028 previews 1029.
                ShowCloseBtn();
            }
            else
            {
                ShowUnKnowShip();   
            }
            
        }

        /// <summary>
        /// 显示出未知图片==》关闭按钮
        /// </summary>
        private void ShowUnKnowShip()
        {
            
            m_UnKnowShipRectTrs.transform.gameObject.SetActive(true);
            StartCoroutine("IEShowUnKnowShip");
        }

        private IEnumerator IEShowUnKnowShip()
        {

            // The preview shows the image of the next ship, id plus one.
            m_UnKnowShipImg.sprite =
                TMonoSingleton<SpriteLoader>.S.GetSpriteByName(TDShipTable.GetShipData(m_CurShipMergeId + 1).imageAsset);
            WaitForSeconds m_WaitForSeconds = new WaitForSeconds(m_UnKnowShipTimeIntervel);
            int m_ScaleChangeTimes = 0;
            // Two 0.2 s steps, from 0 to 1.2 to 1, after which the close button is shown.
            while (m_ScaleChangeTimes < m_UnKnowScaleChange.Length - 1)
            {
                //第一次先杀死当前的间隔函数，在设置
                m_UnKnowShipRectTrs.DOKill();
                m_UnKnowShipRectTrs.localScale = m_UnKnowScaleChange[m_ScaleChangeTimes];
                ++m_ScaleChangeTimes;
                m_UnKnowShipRectTrs.DOScale(
                    m_UnKnowScaleChange[m_ScaleChangeTimes],
                    m_UnKnowShipTimeIntervel);
                
                
                //播放缩放动画
                yield return m_WaitForSeconds;
            }
            ShowCloseBtn();
        }

        /// <summary>
        /// 显示关闭按钮
        /// </summary>
        private void ShowCloseBtn()
        {
            m_CloseBtnRectTrs.transform.gameObject.SetActive(true);
            StartCoroutine(IEShowCloseBtn());
        }

        /// <summary>
        /// 展示关闭按钮   
        /// </summary>
        /// <returns></returns>
        private IEnumerator IEShowCloseBtn()
        {
            WaitForSeconds m_WaitForSeconds = new WaitForSeconds(m_UnKnowShipTimeIntervel);
            int m_ScaleChangeTimes = 0;
            // Uses the same two-step 0.2 s pop as the preview: from 0 to 1.2, then to 1.
            while (m_ScaleChangeTimes < m_CloseBtnScaleChange.Length - 1)
            {
                //第一次先杀死当前的间隔函数，在设置
                m_CloseBtnRectTrs.DOKill();
                m_CloseBtnRectTrs.localScale = m_CloseBtnScaleChange[m_ScaleChangeTimes];
                ++m_ScaleChangeTimes;
                m_CloseBtnRectTrs.DOScale(
                    m_CloseBtnScaleChange[m_ScaleChangeTimes],
                    m_UnKnowShipTimeIntervel);
                
                
                //播放缩放动画
                yield return m_WaitForSeconds;
            }
        }
        
        
        /// <summary>
        /// 播放粒子爆炸特效
        /// </summary>
        private void PlayParticalUp()
        {
            this.m_ParticalSystemShipUp.Play();
        }

        /// <summary>
        /// 播放进度条特效==》bar<==〉船ICON中间的那块
        /// </summary>
        private void PlayProgressBar()
        {
            Log.e("弹出   进度条中的  那个");
        }
        #endregion


    }
}
