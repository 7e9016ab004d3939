/*
 * Runs the main scene's hub of reward buttons. Awake wires each button to open a panel prefab
 * loaded from Resources. Update, only while BuildSetting.Instance.showRedGift is on, refreshes
 * every button's indicator each frame from GlobalVariableInfor. The red-packet-rain button has a
 * cooldown measured from a stored record time. Once it expires, two coroutines squash the icons
 * and spawn effect objects, coordinated through the shared OpenRedPacketRainFX, isStart and
 * isInitEffect flags. Panels open through ShowPanel and are tracked in currentPanel, so
 * CloseCurrentPanel can destroy the latest one.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainSceneManager : MonoBehaviour
{
    public static MainSceneManager Instance;

    /// <summary>
    /// Each member name is also a prefab name under Resources/WangZuanBan that ShowPanel loads, so
    /// renaming a member means renaming the prefab.
    /// </summary>
    public enum E_PanelType
    {
        WithdrawPanel,
        LotteryPanel,
        RedPacketRainPanel,
        DailySignInPanel,
        RedPacketTaskPanel
    }

    [Header("提现")]
    [SerializeField] private Button m_WithdrawButton;
    [SerializeField] private Text m_HasMoneyText;

    [Header("转盘抽奖")]
    [SerializeField] private Button m_LotteryButton;
    [SerializeField] private Transform m_ArrowTrans;


    [Header("红包雨")]
    [SerializeField] private Button m_RedGiftRainButton;
    [SerializeField] private Transform[] m_Icons;
    [SerializeField] private Transform m_StartTrans;
    [SerializeField] private GameObject m_EffectObj;
    [SerializeField] private Text m_CoolingTimeText;
    /// <summary>
    /// Cooldown length in minutes. DisplayRedPointForRain compares it with elapsed minutes, and
    /// ConvertSpanTime multiplies it by 60.
    /// </summary>
    [SerializeField] private float m_CoolingTime = 1;


    [Header("红包任务")]
    [SerializeField] private Button m_RedGiftTaskButton;
    [SerializeField] private GameObject m_CheckImgOfTask;

    [Header("每日签到领奖")]
    [SerializeField] private Button m_DailyCheckButton;
    [SerializeField] private GameObject m_RedPointOfDaily;
    [SerializeField] private GameObject m_DailyObj;

    #region Variables
    private int m_CompletedTaskNum;
    private DateTime recordDate;
    private TimeSpan span;
    private float spanMinutes;
    private int spanSeconds;
    private GameObject effectObj;
    private int seconds;
    private int deltaSeconds;
    private int mins;
    private int deltaSecondsOut;
    private GameObject currentPanel;
    private GameObject tips;
    #endregion

    /// <summary>
    /// True lets the next jelly pass start the InitEffect spawn loop. InitEffect clears it and the
    /// cooldown branch sets it again, so one loop starts per cooldown expiry.
    /// </summary>
    private bool isStart = true;
    /// <summary>
    /// Loop condition of InitEffect. It is true while the rain is off cooldown and false during
    /// cooldown, which ends the spawn loop at its next 0.1 s check.
    /// </summary>
    private bool isInitEffect = true;
    /// <summary>
    /// Cleared while a spin coroutine runs and restored 1.5 s later, so DisplayRedPointForLottery
    /// starts at most one spin per cycle.
    /// </summary>
    private bool isRotate = true;

    void Awake()
    {
        Instance = this;
        if (!GlobalVariableInfor.JudgeIsGetRewardOfNew())
        {
            GameObject.Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
        }
        if (GlobalVariableInfor.Days >= GlobalVariableInfor.MaxDaysOfCycle && GlobalVariableInfor.CanReviveAwardCount <= 0)
        {
            m_DailyCheckButton.gameObject.SetActive(false);
        }
        m_RedGiftTaskButton.onClick.AddListener(OpenRedGiftTaskPanel);

        m_RedGiftRainButton.onClick.AddListener(OpenRedGiftRainPanel);

        m_WithdrawButton.onClick.AddListener(OpenWithdrawPanel);

        m_DailyCheckButton.onClick.AddListener(OpenDailyCheckPanel);

        m_LotteryButton.onClick.AddListener(OpenLotteryPanel);


    }

    private void OnEnable()
    {
        // Opens the jelly gate on each enable. Unity stops coroutines when the GameObject is
        // deactivated, so a pass cut short that way never sets the gate back itself.
        GlobalVariableInfor.OpenRedPacketRainFX = true;
    }

    void Update()
    {
        if (!BuildSetting.Instance.showRedGift)
            return;
        DisplayRedPointForTask();

        DisplayRedPointForRain();

        DisplayHasMoneyInfor(GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney));

        DisplayRedPointForDaily();

        DisplayRedPointForLottery();
    }

    #region RedGiftTask
    private void OpenRedGiftTaskPanel()
    {
        ShowPanel(E_PanelType.RedPacketTaskPanel);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Quest, new string[2] { "红包任务界面打开", "0" });
        GameInfoEvent.SendGameEvent(GameEventType.UI_Quest, new string[2] { "红包任务界面打开", "0" });
    }

    private void DisplayRedPointForTask()
    {
        if (GlobalVariableInfor.isReviveTask)
        {
            m_CheckImgOfTask.SetActive(true);
            m_RedGiftTaskButton.GetComponent<Animator>().enabled = true;
        }
        else
        {
            m_CheckImgOfTask.SetActive(false);
            m_RedGiftTaskButton.GetComponent<Animator>().enabled = false;
        }
    }
    #endregion

    #region RedGiftRain
    private void OpenRedGiftRainPanel()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PacketRain_Click, new string[2] { "红包雨参与", "0" });
        GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Click, new string[2] { "红包雨参与", "0" });
        MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RedGift, ADSpot.RewardVideoAD_RedGiftRain, (result) => {
            if (!result)
            {
                return;
            }
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.PacketRain_Finish, new string[2] { "红包雨完成", "0" });
            GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Finish, new string[2] { "红包雨完成", "0" });

            // RedGiftPanel.Start reads this flag to skip straight to the opened packet.
            // CalculateCashRedPacket then clears it and pays GetRedPacketCount × 0.01.
            GlobalVariableInfor.isPlayRedPacketRain = true;
            ShowPanel(E_PanelType.RedPacketRainPanel);
        });
    }

    private void DisplayRedPointForRain()
    {
        // spanMinutes is the elapsed time rounded to two decimals through a string round trip.
        // spanSeconds truncates it for ConvertSpanTime.
        recordDate = Convert.ToDateTime(GlobalVariableInfor.GetRecordTime());
        span = DateTime.Now - recordDate;
        spanMinutes = float.Parse(span.TotalMinutes.ToString("f2"));
        spanSeconds = (int)span.TotalSeconds;
        // Example with m_CoolingTime 1: at 0.50 minutes the button stays locked and shows 00:30,
        // and at 1.01 minutes it unlocks. Exactly 1.00 still counts as cooldown.
        if (spanMinutes > m_CoolingTime)
        {
            GlobalVariableInfor.IsOnCooldown = false;
            m_RedGiftRainButton.interactable = true;
            m_CoolingTimeText.text = string.Empty;
            isInitEffect = true;
            // OpenRedPacketRainFX acts as a gate: the coroutine clears it on entry and sets it 1.5
            // s after the last icon, so only one jelly pass runs at a time.
            if (GlobalVariableInfor.OpenRedPacketRainFX)
            {
                StartCoroutine(DisplayJellyEffect());
            }
        }
        else
        {
            // This branch runs every frame during cooldown. It resets the scale left by a jelly
            // pass, reopens the gate, and sets isStart again for the next expiry.
            GlobalVariableInfor.IsOnCooldown = true;
            m_RedGiftRainButton.interactable = false;
            m_CoolingTimeText.text = ConvertSpanTime(m_CoolingTime);
            m_RedGiftRainButton.transform.localScale = Vector3.one;
            GlobalVariableInfor.OpenRedPacketRainFX = true;
            isInitEffect = false;
            StopCoroutine(InitEffect());
            StopCoroutine(DisplayJellyEffect());
            isStart = true;
        }
    }

    /// <summary>
    /// Squashes each icon to (1.2, 0.7) over 0.3 s, with 0.25 s between icons. Each squash's
    /// completion tweens every icon back to scale one over 0.1 s. With 4 icons the pass lasts 4 ×
    /// 0.25 + 1.5 = 2.5 s before the gate reopens.
    /// </summary>
    private IEnumerator DisplayJellyEffect()
    {
        GlobalVariableInfor.OpenRedPacketRainFX = false;
        foreach (Transform tran in m_Icons)
        {
            tran.DOScale(new Vector3(1.2f, 0.7f, 1f), 0.3f).OnComplete(()=> { foreach (Transform tr in m_Icons) {
                    
                    tr.DOScale(Vector3.one, 0.1f);
                }
            });
            yield return new WaitForSeconds(0.25f);
        }
        if (isStart)
        {
            StartCoroutine(InitEffect());
        }

        // After this pause the next Update that finds the gate open starts another pass, so the
        // icons keep wobbling while off cooldown.
        yield return new WaitForSeconds(1.5f);
        GlobalVariableInfor.OpenRedPacketRainFX = true;

    }

    private IEnumerator InitEffect()
    {
        isStart = false;
        while (isInitEffect)
        {
            // Float Random.Range is inclusive, so x falls in [-59, 59] at a fixed y of -32.
            // SetParent with worldPositionStays false turns these into local coordinates under
            // m_StartTrans.
            float _x = UnityEngine.Random.Range(-59f, 59f);
            float _y = -32;
            effectObj = GameObject.Instantiate(m_EffectObj, new Vector3(_x, _y, 0), Quaternion.identity);
            effectObj.transform.SetParent(m_StartTrans,false);
            effectObj.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Formats the remaining cooldown as mm:ss, where remaining = cooltime × 60 − spanSeconds.
    /// Example: cooltime 5 and spanSeconds 10 give 290 s, which is 4 minutes and 50 seconds, so
    /// "04:50". 45 s gives "00:45" and 5 s gives "00:05".
    /// </summary>
    private string ConvertSpanTime(float cooltime)
    {
        seconds = (int)(cooltime * 60);
        deltaSeconds = seconds - spanSeconds;
        if (deltaSeconds < 10)
        {
            return string.Format("00:0{0}", deltaSeconds);
        }
        if (deltaSeconds < 60)
        {
            return string.Format("00:{0}", deltaSeconds);
        }
        mins = deltaSeconds / 60;
        deltaSecondsOut = deltaSeconds - mins * 60;
        if (mins <= 0)
        {
            if (deltaSeconds < 10)
            {
                return string.Format("00:0{0}", deltaSeconds);
            }
            else
            {
                return string.Format("00:{0}", deltaSeconds);
            }
        }
        if (mins < 10)
        {
            if (deltaSecondsOut < 10)
            {
                return string.Format("0{0}:0{1}", mins, deltaSecondsOut);
            }
            else
            {
                return string.Format("0{0}:{1}", mins, deltaSecondsOut);
            }
        }
        if (mins < 60)
        {
            if (deltaSecondsOut < 10)
            {
                return string.Format("{0}:0{1}", mins, deltaSecondsOut);
            }
            else
            {
                return string.Format("{0}:{1}", mins, deltaSecondsOut);
            }
        }
        // An hour or more remaining is not formatted and yields an empty string.
        return string.Empty;
    }
    #endregion

    #region Withdraw
    private void OpenWithdrawPanel()
    {
        ShowPanel(E_PanelType.WithdrawPanel);
    }

    private void DisplayHasMoneyInfor(float hasMoney = 12.12f)
    {
        m_HasMoneyText.text = hasMoney.ToString("f2") + "元";
    }
    #endregion

    #region DailyCheck

    private void OpenDailyCheckPanel()
    {
        ShowPanel(E_PanelType.DailySignInPanel);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Sign, new string[2] { "签到界面打开", "0" });
        GameInfoEvent.SendGameEvent(GameEventType.UI_Sign, new string[2] { "签到界面打开", "0" });
    }

    private void DisplayRedPointForDaily()
    {
        // While sign-in is available, shows the red point and plays every DOTween tween with id
        // SignIn. Otherwise it pauses them and resets the button scale they may have left
        // mid-animation.
        if(GlobalVariableInfor.GetHasDailyCheck())
        {
            m_RedPointOfDaily.SetActive(true);
            m_DailyObj.SetActive(true);
            DOTween.Play("SignIn");

        }
        else
        {
            m_RedPointOfDaily.SetActive(false);
            m_DailyObj.SetActive(false);
            DOTween.Pause("SignIn");
            m_DailyCheckButton.transform.localScale = Vector3.one;
        }
    }

    #endregion

    #region Lottery

    private void OpenLotteryPanel()
    {
        ShowPanel(E_PanelType.LotteryPanel);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Wheel, new string[2] { "转盘界面打开", "0" });
        GameInfoEvent.SendGameEvent(GameEventType.UI_Wheel, new string[2] { "转盘界面打开", "0" });
    }
    private void DisplayRedPointForLottery()
    {
        // While spins remain, starts a new spin whenever the previous cycle has finished. Once all
        // spins are used, the arrow returns to zero rotation.
        if (GlobalVariableInfor.GetUseLotteryCount() < GlobalVariableInfor.LotteryTotalCount)
        {
            if (isRotate)
            {
                StartCoroutine(OnPlayLotteryAnimator());
            }
        }
        else
        {
            StopCoroutine(OnPlayLotteryAnimator());
            m_ArrowTrans.eulerAngles = Vector3.zero;
        }
        
    }

    /// <summary>
    /// Kills any earlier tween with this id, then turns the arrow two full turns (−720° on z) over
    /// 1 s. The 1.5 s wait leaves a 0.5 s rest before isRotate allows the next spin.
    /// </summary>
    private IEnumerator OnPlayLotteryAnimator()
    {
        isRotate = false;
        DOTween.Kill("LotteryAnimator");
        m_ArrowTrans.DORotate(Vector3.forward * -720, 1, RotateMode.FastBeyond360)
            .SetLoops(1).SetEase(Ease.InOutCirc).SetId("LotteryAnimator");
        yield return new WaitForSeconds(1.5f);
        isRotate = true;
    }

    #endregion

    public void ShowPanel(E_PanelType panelType)
    {
        Debug.Log("panelType "+panelType);
        // Loads the prefab named after the enum member, for example WangZuanBan/LotteryPanel. It
        // is placed under this object's parent with its local layout kept, and only this latest
        // panel is kept in currentPanel.
        currentPanel = GameObject.Instantiate(Resources.Load<GameObject>("WangZuanBan/"+ panelType),this.transform.parent,false);
    }

    public void CloseCurrentPanel()
    {
        if(currentPanel != null)
        {
            Destroy(currentPanel);
        }
    }

    /// <summary>
    /// Must be run through StartCoroutine. The content is assigned before activation, and the
    /// coroutine finishes after one frame.
    /// </summary>
    public IEnumerator ShowTips(string content)
    {
        tips = GameObject.Instantiate(Resources.Load<GameObject>("WangZuanBan/Tips"), this.transform.parent, false);
        tips.GetComponent<TipsController>().m_Content = content;
        tips.SetActive(true);
        yield return null;
    }
}
