/*
 * Holds the game's shared state as static fields and wraps PlayerPrefs lookups for it: string
 * constants name the saved keys, and small getters read them with a default when nothing has been
 * saved. Some keys are global counters. Per-day keys join the number from GetCumulativeDays with a
 * name, so each cumulative day keeps its own record. The remaining static fields are in-memory
 * flags and counters that are not saved. The debris keys at the end are the ones the lottery panel
 * increments and each lottery item display reads.
 */
using UnityEngine;
using System;

public class GlobalVariableInfor
{
    public static int ReviveTaskCount = 0;                              //复活任务计数
    public static bool isReviveTask = false;

    public static readonly string CompletedTaskNumber = "CompletedTaskNumber";//已完成任务数量Key

    /// <summary>
    /// Reads any integer key; a key that was never saved yields 0.
    /// </summary>
    public static int GetCardCountInfor(string key)//根据key值获取碎片数量
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    #region 解锁大冒险时间
    public static readonly string CoolingTime = "CoolingTime";  //关闭游戏的时间
    /// <summary>
    /// True only when the saved completed count is positive; a missing key reads as 0 and so gives
    /// false.
    /// </summary>
    public static bool HasCompletedTask()                       //是否已有完成的任务
    {
        int count = PlayerPrefs.GetInt(CompletedTaskNumber, 0);
        if (count > 0)
            return true;
        return false;
    }

    /// <summary>
    /// When nothing is saved this returns default(DateTime) formatted by ToString, whose text
    /// follows the current culture, so any caller parsing it back must use the same culture.
    /// </summary>
    public static string GetRecordTime()        //获取冷却记录的时间
    {
        return PlayerPrefs.GetString(CoolingTime, new DateTime().ToString());
    }
    #endregion

    #region 每日签到红包
    public static readonly string HasDailyCheck = "HasDailyCheck";
    /// <summary>
    /// Answers from the in-memory CanReviveAwardCount field, not from the HasDailyCheck key, so the
    /// result resets with the session.
    /// </summary>
    public static bool GetHasDailyCheck()                 
    {
        return CanReviveAwardCount > 0;
    }
    #endregion

    #region 大转盘红包
    public static readonly string UseLotteryCount = "UseLotteryCount"; //大转盘使用次数Key

    /// <summary>
    /// The lottery panel computes remaining draws as this total minus the saved use count, so 10
    /// means ten draws until the use key is cleared.
    /// </summary>
    public static readonly int LotteryTotalCount = 10;                  //大转盘免费次数总和
    public static  int ResetLotteryCount = 2;                           //大转盘流失用户免费次数
    public static bool isGetResetCount = false;                         //是否已刷新过次数
    public static readonly string ResetLotteryCountKey = "ResetLotteryCountKey";

    /// <summary>
    /// Returns 0 when the key is absent, which the panel treats as no draws spent.
    /// </summary>
    public static int GetUseLotteryCount()                              //获得大转盘使用次数
    {
        return PlayerPrefs.GetInt(UseLotteryCount, 0);
    }

    public static bool GetRedPacketByLottery = false;                   //通过大转盘处获取碎片红包

    public static readonly string GetRewardOfNew = "GetRewardOfNew";   //是否已领取新人奖励
    /// <summary>
    /// Any stored value of 1 or more counts as claimed; a missing key reads as 0, meaning not
    /// claimed.
    /// </summary>
    public static bool JudgeIsGetRewardOfNew()
    {
        return PlayerPrefs.GetInt(GetRewardOfNew, 0) >= 1;
    }

    /// <summary>
    /// The key is prefixed with the cumulative day number, e.g. day 3 reads
    /// "3ResetLotteryCountKey", so each day starts from the default 2 until something saves a value
    /// for that day.
    /// </summary>
    public static int GetResetLotteryCountOfTodays()                    //转盘刷新次数
    {
        return PlayerPrefs.GetInt(GetCumulativeDays() + ResetLotteryCountKey, 2);
    }
    #endregion

    #region 领红包记录

    public static bool isPlayRedPacketRain = false;                     //是否开启红包雨
    public static int GetRedPacketCount = 0;                            //获取红包的总数
    public static int SelectWithdrawId = 0;                             //是否选中第一个提现处

    #region 连领必得

    public static readonly string FirstGameTime = "FirstGameTime";      //首次游戏启动连领时间
    public static string GetFirstGameTime()                             //获取首次游戏启动的时间
    {
        return PlayerPrefs.GetString(FirstGameTime, new DateTime().ToString());
    }

    public static int GetIndexOfRedPacket(string key)                   //根据key值获取红包索引
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static float GetMoneyOrPercentOfRedPacket(string key)        //根据key值获取红包金额或比例
    {
        return PlayerPrefs.GetFloat(key, 0f);
    }

    public static float WithdrawTargetMoney = 0;                        //随机提现的金额，达到此金额时
    public static readonly float Init_PerCent = 0.27f;                  //起始红包金额比例
    public static readonly string G_TargetMoneyIndex = "G_TartgetMoneyIndex";//连领红包金额Key
    public static readonly string P_HaveMoney = "P_HaveMoney";          //连领红包已获得的所有升级变化的金额

    /// <summary>
    /// Seven ascending fractions, from 0.52 up to 0.98.
    /// </summary>
    public static readonly float[] GP_UpperLimit = new float[] { 0.52f,0.7f,0.82f,0.9f,0.94f,0.96f,0.98f }; //获取红包最高比限制
    public static readonly float GP_Today = 0;                           //当日红包RMB获得比率
    public static readonly float[] G_TargetMoney = new float[] { 50, 100, 200, 300 }; //不同提现处的已提现目标金额
    /// <summary>
    /// These three ratios are drawn once, when the class is first initialized, and stay fixed for
    /// the rest of the session; the float Range includes both ends.
    /// </summary>
    public static readonly float G_Guaranteed = UnityEngine.Random.Range(0.1f, 0.2f); //提现保底比率
    public static readonly float LP_Percent = UnityEngine.Random.Range(0.1f, 0.2f); //不幸红包随机比例
    public static readonly float SP_Percent = UnityEngine.Random.Range(0.05f, 0.1f); //小幸运红包随机比例

    //碎片兑换次数
    public static int LTs_Count = 0;
    /// <summary>
    /// The count fields are in memory only; the saved per-day value is read through
    /// GetLTsOrSTsCount with this key, capped by the matching max of 2 or 5.
    /// </summary>
    public static readonly string LTs_CountKey = "LTs_CountOfDays";
    public static readonly int LTs_MaxCount = 2;

    public static int STs_Count = 0;
    public static readonly string STs_CountKey = "STs_CountOfDays";
    public static readonly int STs_MaxCount = 5;

    public static int RewardCount_Today = 0;                               //今日获得碎片红包数量
    public static string RewardCount_TodayKey = "RewardCount_ToadyKey";     //碎片红包获得key

    /// <summary>
    /// Per-day key built like the others: day number first, then the name, e.g.
    /// "2RewardCount_ToadyKey" on day 2, defaulting to 0.
    /// </summary>
    public static int GetRewardCountOfDays()                               //获取今日获得碎片红包数量
    {
        return PlayerPrefs.GetInt(GetCumulativeDays() + RewardCount_TodayKey, 0);
    }

    /// <summary>
    /// Takes LTs_CountKey or STs_CountKey and prefixes the current day number, so the counts start
    /// again at 0 on each new cumulative day.
    /// </summary>
    public static int GetLTsOrSTsCount(string key)                         //获取今日碎片兑换次数
    {
        return PlayerPrefs.GetInt(GetCumulativeDays() + key, 0);
    }
    #endregion

    #region 每日登陆界面

    public static readonly int MaxDaysOfCycle = 7;                          //每周期的最大天数

    public static int Days = 1;                                             //启动游戏的天数数量
    public static readonly string CumulativeDays = "CumulativeDays";        //累积游戏的总天数
    /// <summary>
    /// Defaults to 1, so on a fresh install every per-day key uses the prefix 1.
    /// </summary>
    public static int GetCumulativeDays()                                   //获取累积天数
    {
        return PlayerPrefs.GetInt(CumulativeDays, 1);
    }

    public static readonly string TodayLogin = "TodayLogin";                //每日登陆奖励

    /// <summary>
    /// Key is the day number followed by the name, e.g. "4TodayLogin"; with no default given a
    /// missing key reads as 0, so only a stored 1 returns true.
    /// </summary>
    public static bool GetDaysIsLogin(int days)
    {
        return PlayerPrefs.GetInt(days + TodayLogin) == 1;
    }

    public static readonly string RevivesRewardOfDays = "RevivesRewardOfDays";  //领取当天奖励Key
    /// <summary>
    /// Here the name comes first and the day second, e.g. "RevivesRewardOfDays3"; returns true
    /// while the day's value is 0 or missing, meaning the award is still available.
    /// </summary>
    public static bool IsGetTodayAward()                            //是否可以领取每日签到
    {
        return PlayerPrefs.GetInt(RevivesRewardOfDays + GetCumulativeDays(), 0) == 0;
    }

    /// <summary>
    /// Same check as IsGetTodayAward but for any given day number.
    /// </summary>
    public static bool IsGetAwardOfAllDays(int days)
    {
        return PlayerPrefs.GetInt(RevivesRewardOfDays + days, 0) == 0;
    }
    public static readonly string AlreadyRevivesAwardOfDays = "AleadyRevivesAwardOfDays";   //今日复活奖励领取记录奖励
    /// <summary>
    /// Only a stored 1 means the award was taken; absent or any other value gives false.
    /// </summary>
    public static bool IsAlreadyReviveAwardOfDays(int days)
    {
        return PlayerPrefs.GetInt(AlreadyRevivesAwardOfDays + days, 0) == 1;
    }
    public static bool isDailySignIn = false;                       //是否通过每日签到的途径进入随机提现界面
    public static int DefaultSelectDays = 1;                        //每日签到弹出时，初始界面
    public static int CanReviveAwardCount = 0;                      //当前复活奖励的次数
    public static bool isEnableReviveButton = true;                 //是否可以开始复活

    #endregion

    #endregion

    #region 任务界面
    public static readonly string RefreshTask = "RefreshTask";                          //任务刷新
    public static readonly string CompleteNumberKey = "CompleteNumber";                 //任务奖励完成次数
    public static readonly string CompleteNumberInfor = "CompleteNumberInfor";          //任务界面完成数的描述
    public static readonly string OpenRedPacketRainNumber = "RedPacketRainNumber";      //开启红包雨次数
    public static readonly string OpenRedPacketRainNumberInfor = "RedPacketRainNumberInfor";//任务界面中开启红包雨次数的描述
    public static bool OpenRedPacketRainFX = true;                                      //每日的第一次开启红包雨要播放一次领取红包动画
    public static bool IsOnCooldown = false;                                            //开启红包雨的冷却
    public static readonly string CompleteRedPacketCount = "CompleteRedPacketCount";    //完成红包雨
    public static readonly string CompleteRedPacketCountInfor = "CompleteRedPacketCountInfor";//任务界面中完成红包雨的描述
    public static readonly string WatchVideoCount = "WatchVideoCount";                  //观看视频次数
    public static readonly string WatchVideoCountInfor = "WatchVideoCountInfor";        //任务界面中观看视频的描述
    public static bool isTaskRevive = false;                                            //是否为任务复活通道

    public static readonly string IsSendCompleteEvent = "IsSendCompleteEvent";          //任务完成事件是否已发送,供完成后弹口

    public static bool isWin = false;

    /// <summary>
    /// One flag per task id, e.g. id 5 reads "IsSendCompleteEvent5"; only a stored 1 returns true.
    /// </summary>
    public static bool JudgeTheEventIsSend(int id)                                      //任务完成事件是否已发送
    {
        return PlayerPrefs.GetInt(IsSendCompleteEvent + id, 0) == 1;
    }

    /// <summary>
    /// Completion is kept as a string, so callers compare text; a missing key gives "false".
    /// </summary>
    public static string JudgeIsCompleteTask(string key)                                //任务是否已完成
    {
        return PlayerPrefs.GetString(key, "false");
    }

    /// <summary>
    /// Per-day key with no default: a missing or 0 value returns true, so each new day's tasks need
    /// refreshing until a nonzero value is saved.
    /// </summary>
    public static bool JudgeIsRefreshTask()                                             //今日任务是否需要刷新
    {
        return PlayerPrefs.GetInt(GetCumulativeDays() + RefreshTask) == 0;
    }

    /// <summary>
    /// These counters use plain keys with no day prefix, so they keep growing across days.
    /// </summary>
    public static int GetCompleteNumber()                                               //获取任务奖励完成次数
    {
        return PlayerPrefs.GetInt(CompleteNumberKey, 0);
    }

    public static int GetOpenRedPacketRainNumber()                                      //获取开启红包雨次数
    {
        return PlayerPrefs.GetInt(OpenRedPacketRainNumber, 0);
    }

    public static int GetCompleteRedPacketCount()                                       //获取完成红包雨次数
    {
        return PlayerPrefs.GetInt(CompleteRedPacketCount, 0);
    }

    public static int GetWatchVideoCount()                                              //获取观看视频次数
    {
        return PlayerPrefs.GetInt(WatchVideoCount, 0);
    }

    #endregion

    #region 抽奖系统

    /// <summary>
    /// Each debris key holds a piece count. LotteryPanel adds to it after a spin, and
    /// LotteryItemCtrl reads it to draw progress.
    /// </summary>
    public static readonly string OneHundredDebris = "OneHundredDebris";  //0.3现金碎片
    public static readonly string iPhoneDebris = "iPhoneDebris";          //iphone手机碎片
    public static readonly string HonourDebris = "HonourDebris";          //手机碎片
    public static readonly string AirPodsDebris = "AirPodsDebris";        //耳机碎片

    public static readonly string TwoHundredDebris = "TwoHundredDebris";  //话费卡碎片
    public static readonly string JingDongCardDebris = "JingDongCardDebris";  //京东卡碎片

    public static int GetOneHundredDebrisNumber()
    {
        return PlayerPrefs.GetInt(OneHundredDebris, 0);
    }

    public static int GetiPhoneDebrisNumber()
    {
        return PlayerPrefs.GetInt(iPhoneDebris, 0);
    }

    public static int GetHonourDebrisNumber()
    {
        return PlayerPrefs.GetInt(HonourDebris, 0);
    }

    public static int GetAirPodsDebrisNumber()
    {
        return PlayerPrefs.GetInt(AirPodsDebris, 0);
    }

    public static int GetTwoHundredDebrisNumber()
    {
        return PlayerPrefs.GetInt(TwoHundredDebris, 0);
    }

    public static int GetJingDongCardDebrisNumber()
    {
        return PlayerPrefs.GetInt(JingDongCardDebris, 0);
    }

    #endregion
}
