using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Load_player_Scene : MonoBehaviour
{
    public GameObject mask;
    public GameObject copyright;

    DateTime firstGameTime;
    TimeSpan span;
    int days;
    int UnloginDays;
    int revivedCount;
    bool isCanRevive;
    bool isAlreadyRevive;
    bool isLogin;
    bool isRefresh;
    private static bool isFirst = true;

    private void Awake()
    {
        BuildSetting.Instance.IsShowCopyrightEvent += ChangeCopyright;
        GarbageCodeInterface.Instance.Next();
        ADInterface.Instance.Init();
    }

    private void ChangeCopyright(bool isShow)
    {
        copyright.SetActive(isShow);
    }

    IEnumerator Start()
    {
        copyright.SetActive(BuildSetting.Instance.showCompanyInfo);

        yield return new WaitForSeconds(1f);

        if (BuildSetting.Instance.showRedGift)
        {
            UpdateDaysInfor();
        }
        yield return new WaitForSeconds(1f);
        HideMask();

    }

    void HideMask()
    {
        isFirst = false;
        // Scene names are plain numbers: lvl_num 3 loads the scene named "3", and with no saved
        // key GetInt returns 0, which loads "0".
        SceneManager.LoadScene(PlayerPrefs.GetInt("lvl_num").ToString());
    }

    public void StartGame()
    {
        SceneManager.LoadScene(PlayerPrefs.GetInt("lvl_num").ToString());
        Debug.Log(PlayerPrefs.GetInt("lvl_num"));
    }


    void UpdateDaysInfor()
    {
        // Day numbers passed to GlobalVariableInfor run from 1 to MaxDaysOfCycle, so the loop
        // index is shifted by one.
        for (int i = 0; i < GlobalVariableInfor.MaxDaysOfCycle; i++)
        {
            isCanRevive = GlobalVariableInfor.IsGetAwardOfAllDays(i + 1);
            isAlreadyRevive = GlobalVariableInfor.IsAlreadyReviveAwardOfDays(i + 1);
            if (isAlreadyRevive && !isCanRevive)//如果已补发并且不可以领取,视为补发后被领取,补发数量+1
            {
                revivedCount++;
            }
        }

        //如果第一次启动应用
        if (!PlayerPrefs.HasKey(GlobalVariableInfor.FirstGameTime))
        {
            // Today's date at midnight is recorded only once, so elapsed time counts from the
            // start of that day. It is written and later parsed with the current culture's date
            // format.
            PlayerPrefs.SetString(GlobalVariableInfor.FirstGameTime, System.DateTime.Today.ToString());
        }

        //判断当前游戏有未曾补发的天数
        firstGameTime = System.Convert.ToDateTime(GlobalVariableInfor.GetFirstGameTime());
        span = System.DateTime.Now - firstGameTime;
        // Casting truncates partial days: 30 hours after the recorded midnight, TotalDays is 1.25,
        // giving 1. A clock set backwards yields a negative value, which the next line clamps to
        // 0.
        days = (int)span.TotalDays;
        days = days < 0 ? 0 : days;
        // When more days have passed than were back-filled, the stored first-play date moves
        // forward by the excess and days is capped. Example: with 5 days elapsed and revivedCount
        // 2, the date shifts 3 days later and days becomes 2.
        if (days > revivedCount)
        {
            PlayerPrefs.SetString(GlobalVariableInfor.FirstGameTime, firstGameTime.AddDays(days - revivedCount).ToString());
            days = revivedCount;
        }

        for (int i = 0; i < GlobalVariableInfor.MaxDaysOfCycle; i++)
        {
            isCanRevive = GlobalVariableInfor.IsGetAwardOfAllDays(i + 1);
            isAlreadyRevive = GlobalVariableInfor.IsAlreadyReviveAwardOfDays(i + 1);
            // A day is counted only if its award is available, it has not been back-filled, and
            // its number is at most days + 1. With days 2, days 1 to 3 can qualify. The static
            // counter is added to, not reset, here.
            if (isCanRevive && !isAlreadyRevive && (days + 1) >= (i + 1))
            {
                GlobalVariableInfor.CanReviveAwardCount++;
            }
        }

        // The prefix increment stores days + 1, so a first-day session stores 1. The values are
        // then read back from PlayerPrefs into the cached fields.
        PlayerPrefs.SetInt(GlobalVariableInfor.CumulativeDays, ++days);
        GlobalVariableInfor.Days = GlobalVariableInfor.GetCumulativeDays();
        GlobalVariableInfor.RewardCount_Today = GlobalVariableInfor.GetRewardCountOfDays();
        GlobalVariableInfor.LTs_Count = GlobalVariableInfor.GetLTsOrSTsCount(GlobalVariableInfor.LTs_CountKey);
        GlobalVariableInfor.STs_Count = GlobalVariableInfor.GetLTsOrSTsCount(GlobalVariableInfor.STs_CountKey);
        GC.Collect();

        UpdateLotteryAndTaskInfor();
    }

    void UpdateLotteryAndTaskInfor()
    {
        GlobalVariableInfor.ResetLotteryCount = GlobalVariableInfor.GetResetLotteryCountOfTodays();
        GlobalVariableInfor.isGetResetCount = true;
        //判断今天是否刷新任务进度   
        isRefresh = GlobalVariableInfor.JudgeIsRefreshTask();
        if (isRefresh)
        {
            //刷新后要全部重置为0/未曾领取
            PlayerPrefs.DeleteKey(GlobalVariableInfor.CompleteNumberKey);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.CompleteNumberInfor);

            PlayerPrefs.DeleteKey(GlobalVariableInfor.OpenRedPacketRainNumber);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.OpenRedPacketRainNumberInfor);

            PlayerPrefs.DeleteKey(GlobalVariableInfor.CompleteRedPacketCount);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.CompleteRedPacketCountInfor);

            PlayerPrefs.DeleteKey(GlobalVariableInfor.WatchVideoCount);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.WatchVideoCountInfor);
            //标记今天任务已经刷新过
            PlayerPrefs.SetInt(GlobalVariableInfor.GetCumulativeDays() + GlobalVariableInfor.RefreshTask, 1);
        }

    }
}
