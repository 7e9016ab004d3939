using System;
using UnityEngine;

public enum ADType
{
    RedGift,
    RewardVideoAD,
    SceneVideoAD,
    NativeStartAD,
    NativeEndAD,
    CPAD
}

public enum ADSpot
{
    Main,
    Information,
    Complete,
    Fail,
    Retry,
    Skip,
    UnlockSkin,
    SceneVideoAD_SignIn,
    SceneVideoAD_GetTaskReward,
    RewardVideoAD_OpenRedGift,
    RewardVideoAD_RedGiftRain,
    RewardVideoAD_UseLottery,
    RewardVideoAD_GetTaskReward
}

/// <summary>
/// 广告接口。No ad network here: an ad is written to the log, and a rewarded video reports that it
/// was watched to the end.
/// </summary>
public class ADInterface : MonoSingletonBase<ADInterface>
{
    public override void Init()
    {
        Debug.Log("ADInterface Init");
    }

    public void SendADEvent(ADType type, ADSpot spot)
    {
        Debug.Log("AD " + type + " " + spot);
    }

    /// <summary>
    /// 激励视频，看完后回调结果并累计观看视频次数
    /// </summary>
    public void SendADVideoEvent(ADType type, ADSpot spot, Action<bool> callBack)
    {
        Debug.Log("AD video " + type + " " + spot);
        int count = GlobalVariableInfor.GetWatchVideoCount();
        PlayerPrefs.SetInt(GlobalVariableInfor.WatchVideoCount, ++count);
        callBack(true);
    }
}
