/*
 * Shows the red packet reward popup and pays its amount into the stored balance. Awake wires the
 * buttons and runs GetTodayInfor, which loads the target, today's cap and the balance before
 * Start. GetTodayInfor also removes the popup when the balance already reaches either limit. Start
 * goes straight to the opened packet when a reward flag is set; otherwise it first shows the
 * new-user or cash packet. Opening a packet computes the amount, saves the new balance and daily
 * count in PlayerPrefs, and closing moves to the next level or a retry after a win or loss.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RedGiftPanel : MonoBehaviour
{
    [Header("新人红包")]
    [SerializeField] private GameObject m_RedPacketForNew;
    [SerializeField] private Button m_OpenButtonOfNew;
    [Header("现金红包")]
    [SerializeField] private GameObject m_RedPacketForCash;
    [SerializeField] private Text m_TipsForCash;
    [SerializeField] private Button m_OpenButtonOfCash;
    [SerializeField] private Button m_CloseButtonOfCash;

    [Header("打开红包")]
    [SerializeField] private GameObject m_OpenedRedPacket;
    [SerializeField] private Text m_GetCashText;
    [SerializeField] private Text m_BalanceText;
    [SerializeField] private Text m_TipsForOpened;
    [SerializeField] private Button m_CloseButtonOfOpen;

    #region Variables
    private bool result;
    private float deltaCash;
    GameObject curObj;
    private int count;


    private int index_TargetMoney;//当前的目标钱数索引
    private int index_UpperLimit;//当前的目标钱数上限的索引
    private int m_CumulativeDays;//累计天数
    private float targetMoney;//目标钱数
    private float today_UpperLimit;//当天目标上限百分比
    private float m_HaveMoney;//已拥有钱数
    private double maxMoney_Today;//当天最多能拿到的钱
    private double redPacketAmount;//红包金额
    private float resultRewardCash;//某个计算的红包钱数
    private float m_MultiplyPercent;//某个倍数的百分比
    private float resultCount;//某个计算次数
    #endregion

    private void Awake()
    {
        // The new-user packet opens without an ad, while the cash packet needs a successful reward
        // video first.
        m_OpenButtonOfNew.onClick.AddListener(() =>
        {
            ShowRedPacketInfor();
        });

        m_OpenButtonOfCash.onClick.AddListener(() =>
        {
            GameInfoEvent.SendGameEvent(GameEventType.LevelPacket_Click, new string[2] { "通关红包参与", "0" });
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LevelPacket_Click, new string[2] { "通关红包参与", "0" });
            MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RedGift, ADSpot.RewardVideoAD_OpenRedGift, (result) =>
            {
                if (!result)
                {
                    return;
                }
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LevelPacket_Finish, new string[2] { "通关红包完成", "0" });
                GameInfoEvent.SendGameEvent(GameEventType.LevelPacket_Finish, new string[2] { "通关红包完成", "0" });
                ShowRedPacketInfor();
            });
        });

        m_CloseButtonOfCash.onClick.AddListener(() =>
        {
            // Destroy is deferred to the end of the frame, so CloseOperation still runs after it.
            Destroy(transform.parent.gameObject);
            CloseOperation();
        });
        m_CloseButtonOfOpen.onClick.AddListener(() =>
        {
            Destroy(transform.parent.gameObject);
            CloseOperation();
        });
        GetTodayInfor();
    }
    
    private void CloseOperation()
    {
        if (!Menu_Score_Manager.isWin && !Menu_Score_Manager.isLose)
            return;
        // The UI object selected at close time decides the video ad. A non-null selection not
        // named ContinueButton triggers a scene video ad before the level moves on.
        curObj = EventSystem.current.currentSelectedGameObject;
        if (Menu_Score_Manager.isWin && !Menu_Score_Manager.isLose)
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.NativeEndAD, ADSpot.Information);
            if (curObj != null)
            {
                if (!curObj.name.Equals("ContinueButton"))
                {
                    MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.SceneVideoAD, ADSpot.Complete);
                }
            }
            Menu_Score_Manager.MenuManager.NextLevelByRedPacket();
        }
        else if (Menu_Score_Manager.isLose && !Menu_Score_Manager.isWin)
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.NativeEndAD, ADSpot.Information);
            if (curObj != null)
            {
                if (!curObj.name.Equals("ContinueButton"))
                {
                    MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.SceneVideoAD, ADSpot.Fail);
                }
            }
            Menu_Score_Manager.MenuManager.RetryLevelByRedPacket();
        }
    }

    void Start()
    {
        // Rewards from rain, sign-in, lottery or task revive skip the closed packet.
        // CalculateCashRedPacket later consumes whichever flag is set.
        if(GlobalVariableInfor.isPlayRedPacketRain || GlobalVariableInfor.isDailySignIn || GlobalVariableInfor.GetRedPacketByLottery || GlobalVariableInfor.isTaskRevive)
        {
            ShowRedPacketInfor();
            return;
        }
        JudgeDisplayNewOrCashRedPacket();
    }



    private void JudgeDisplayNewOrCashRedPacket()
    {
        // If the new-user packet was already claimed, shows the cash packet with the gap to the
        // target and counts one more completed packet. Otherwise it shows the new-user packet.
        result = GlobalVariableInfor.JudgeIsGetRewardOfNew();
        if (result)
        {
            ShowWhichPanel(false, true, false);
            deltaCash = targetMoney - m_HaveMoney;
            this.m_TipsForCash.text = "-> 再赚取" + deltaCash.ToString("f2") + "元可提现 <-";
            count = GlobalVariableInfor.GetCompleteRedPacketCount();
            PlayerPrefs.SetInt(GlobalVariableInfor.CompleteRedPacketCount, ++count);
        }
        else
        {
            ShowWhichPanel(true, false, false);
        }
    }
    private void ShowRedPacketInfor()
    {
        ShowWhichPanel(false, false, true);
        CalculateGetMoney();
    }

    private void GetTodayInfor()
    {
        GlobalVariableInfor.Days = GlobalVariableInfor.GetCumulativeDays();
        m_CumulativeDays = GlobalVariableInfor.GetCumulativeDays();//获取累计天数
        index_TargetMoney = GlobalVariableInfor.GetIndexOfRedPacket(GlobalVariableInfor.G_TargetMoneyIndex);//获取当前进度目标线索引
        targetMoney = GlobalVariableInfor.G_TargetMoney[index_TargetMoney];//根据进度目标线索引 获取对应进度线
        Debug.Log("当前进度目标线 ： " + targetMoney);
        // The cap index is days − 1, at most 6: day 3 uses entry 2 and day 10 uses entry 6.
        index_UpperLimit = (m_CumulativeDays - 1) >= 6 ? 6 : (m_CumulativeDays - 1);//获取今天目标上限比例的索引
        today_UpperLimit = GlobalVariableInfor.GP_UpperLimit[index_UpperLimit];//获取今天的目标上限比例  
        Debug.Log("今天的目标上限比例 ： " + today_UpperLimit);
        // Example: a target of 30 and a ratio of 0.9 give today's cap of 27.00.
        maxMoney_Today = Math.Round(targetMoney * today_UpperLimit, 2);//今天能够达到的 目标上限比例 
        Debug.Log("今天能达到的最大目标线  :" + maxMoney_Today);
        GlobalVariableInfor.RewardCount_Today = GlobalVariableInfor.GetRewardCountOfDays();//今天领取红包的次数
        Debug.Log("今天累计获取奖励次数 " + GlobalVariableInfor.RewardCount_Today);
        m_HaveMoney = GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);//当前拥有钱数
        Debug.Log("当前拥有金额 ：" + m_HaveMoney);
        
        // At 99% of the target or at today's cap, no packet is offered. The popup is removed and
        // the level's next or retry button is shown with a scene video ad instead.
        if(m_HaveMoney >= targetMoney * 0.99f || m_HaveMoney >= maxMoney_Today)
        {
            Destroy(transform.parent.gameObject);
            if (!Menu_Score_Manager.isWin && !Menu_Score_Manager.isLose)
                return;
            if(Menu_Score_Manager.isWin)
            {
                MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.SceneVideoAD, ADSpot.Complete);
                Menu_Score_Manager.MenuManager.Nextbtn.gameObject.SetActive(true);
            }
            else if(Menu_Score_Manager.isLose)
            {
                MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.SceneVideoAD, ADSpot.Fail);
                Menu_Score_Manager.MenuManager.Retrybtn.gameObject.SetActive(true);
            }
        }
        
    }

    private void CalculateGetMoney()
    {
        result = GlobalVariableInfor.JudgeIsGetRewardOfNew();
        if(!result)
        {
            // First packet ever: marks the new-user reward as taken and pays target ×
            // Init_PerCent, rounded to cents.
            PlayerPrefs.SetInt(GlobalVariableInfor.GetRewardOfNew, 1);//标记已领取过新人红包
            redPacketAmount = Math.Round(targetMoney * GlobalVariableInfor.Init_PerCent, 2);
            Debug.Log("新人红包金额 ：" + redPacketAmount);
            m_GetCashText.text = redPacketAmount.ToString("f2") + "元";
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.StarterPacket, new string[2] { "新手红包领取", "0" });
            GameInfoEvent.SendGameEvent(GameEventType.StarterPacket, new string[2] { "新手红包领取", "0" });
        }
        else
        {
            m_GetCashText.text = CalculateCashRedPacket().ToString("f2") + "元";
        }
        // Both branches leave redPacketAmount set, and the balance update below adds that field,
        // not the displayed text.
        GlobalVariableInfor.RewardCount_Today++;
        PlayerPrefs.SetInt(GlobalVariableInfor.Days + GlobalVariableInfor.RewardCount_TodayKey, GlobalVariableInfor.RewardCount_Today);
        PlayerPrefs.SetFloat(GlobalVariableInfor.P_HaveMoney, (float)redPacketAmount + m_HaveMoney);
        m_HaveMoney = GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);//当前拥有钱数
        m_BalanceText.text = "红包余额\n <b><size=50>" + m_HaveMoney.ToString("f2") +" 元</size></b>";
        deltaCash = targetMoney - m_HaveMoney;
        m_TipsForOpened.text = "-> 再赚取" + deltaCash.ToString("f2") + "元可提现 <-";
    }

    /// <summary>
    /// Normal amount is max(random 0.1–0.2, |goal − balance| × percent) rounded to cents. Goal is
    /// target × today's ratio, or × the final ratio after day 7. RewardCount_Today is read before
    /// CalculateGetMoney increments it, so counts 0–2 (the first three packets) use the larger
    /// percent, 3–5 the smaller, and later ones only 0.1–0.2. Example: target 30, ratio 0.9,
    /// balance 20 and percent 0.15 give 7 × 0.15 = 1.05.
    /// </summary>
    private double CalculateCashRedPacket()
    {
        m_HaveMoney = GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);//当前拥有钱数
        if (m_HaveMoney >= targetMoney*0.99f)
        {
            redPacketAmount = 0;
        }
        else if (m_CumulativeDays > 7)
        {
            resultRewardCash = (float)Math.Round(Math.Abs((targetMoney * GlobalVariableInfor.GP_UpperLimit[GlobalVariableInfor.GP_UpperLimit.Length - 1] - m_HaveMoney)* GetMultiplyPercent(true)), 2);
            redPacketAmount = (Mathf.Max(UnityEngine.Random.Range(0.1f, 0.2f), resultRewardCash));
        }
        else if (GlobalVariableInfor.RewardCount_Today <= 2)
        {
            resultRewardCash = (float)Math.Round(Math.Abs((targetMoney * today_UpperLimit - m_HaveMoney)* GetMultiplyPercent(true)), 2);
            redPacketAmount = (Mathf.Max(UnityEngine.Random.Range(0.1f, 0.2f), resultRewardCash));
        }
        else if (GlobalVariableInfor.RewardCount_Today <= 5)
        {
            resultRewardCash = (float)Math.Round(Math.Abs((targetMoney * today_UpperLimit - m_HaveMoney)*GetMultiplyPercent(false)), 2);
            redPacketAmount = (Mathf.Max(UnityEngine.Random.Range(0.1f, 0.2f), resultRewardCash));
        }
        else
        {
            redPacketAmount = UnityEngine.Random.Range(0.1f, 0.2f);
        }
        // Reward flags then replace the computed amount, even the zero case. If several are set,
        // the last one checked wins, and each set flag is cleared so it pays once.
        if (GlobalVariableInfor.isPlayRedPacketRain)
        {
            redPacketAmount = GlobalVariableInfor.GetRedPacketCount * 0.01f;
            GlobalVariableInfor.isPlayRedPacketRain = false;
        }
        if (GlobalVariableInfor.isDailySignIn)
        {
            redPacketAmount = UnityEngine.Random.Range(0.2f, 0.3f);
            GlobalVariableInfor.isDailySignIn = false;
        }
        if (GlobalVariableInfor.GetRedPacketByLottery)
        {
            redPacketAmount = 0.3f;
            GlobalVariableInfor.GetRedPacketByLottery = false;
        }
        if (GlobalVariableInfor.isTaskRevive)
        {
            redPacketAmount = UnityEngine.Random.Range(0.2f, 0.3f);
            GlobalVariableInfor.isTaskRevive = false;
        }
        // Clamps to today's cap: balance 26.50, cap 27.00 and amount 1.05 give 0.50.
        if((m_HaveMoney + redPacketAmount) >= maxMoney_Today)
        {
            redPacketAmount = Math.Abs(maxMoney_Today - m_HaveMoney);
        }
        return redPacketAmount;
    }

    /// <summary>
    /// Until its counter passes the max, returns the higher range and counts the draw; after that
    /// it returns 0.01–0.1. Long mode gives 0.1–0.2 and short mode 0.05–0.1, each with its own
    /// global counter.
    /// </summary>
    private float GetMultiplyPercent(bool isLp)
    {
        if(isLp)
        {
            if(GlobalVariableInfor.LTs_Count > GlobalVariableInfor.LTs_MaxCount)
            {
                return UnityEngine.Random.Range(0.01f, 0.1f);
            }
            GlobalVariableInfor.LTs_Count++;
            return UnityEngine.Random.Range(0.1f, 0.2f);
        }
        else
        {
            if (GlobalVariableInfor.STs_Count > GlobalVariableInfor.STs_MaxCount)
            {
                return UnityEngine.Random.Range(0.01f, 0.1f);
            }
            GlobalVariableInfor.STs_Count++;
            return UnityEngine.Random.Range(0.05f, 0.1f);
        }
       
    }
    private void OnDestroy()
    {
    }

    /// <summary>
    /// Callers pass exactly one true, so only one of the three packet views is visible.
    /// </summary>
    private void ShowWhichPanel(bool showNew, bool showCash, bool showOpened)
    {
        m_RedPacketForNew.SetActive(showNew);
        m_RedPacketForCash.SetActive(showCash);
        m_OpenedRedPacket.SetActive(showOpened);
    }
}
