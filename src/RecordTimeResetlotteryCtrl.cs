/*
 * Spends the daily lottery reset allowance. Start reads the remaining reset count after a 1.5 s
 * delay. Update then lowers that count by hour of day and deletes the stored used-spin count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RecordTimeResetlotteryCtrl : MonoBehaviour
{
    private DateTime todayTime;
    private DateTime nowTime;
    private int hours;
    private int resetCount;
    private TimeSpan span;
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1.5f);
        if (!BuildSetting.Instance.showRedGift)
            yield break;
        resetCount = GlobalVariableInfor.GetResetLotteryCountOfTodays();
    }

    // Update is called once per frame
    void Update()
    {
        // Returns only when both the build setting and isGetResetCount are off.
        if (!BuildSetting.Instance.showRedGift && !GlobalVariableInfor.isGetResetCount)
            return;
        todayTime = DateTime.Today;
        nowTime = DateTime.Now;
        span = nowTime - todayTime;
        hours = span.Hours;
        // Each branch lowers the cached count, so it fires once per remaining reset rather than
        // every frame. Example: before noon with 2 left, one reset is spent and the last waits
        // until 12:00. At 13:00 with 2 left, both go at once.
        if(hours>=12 && resetCount >= 2)
        {
            resetCount -= 2;
            resetCount = resetCount <= 0 ? 0 : resetCount;
            // Saved under Days + ResetLotteryCountKey, a separate key for each day.
            PlayerPrefs.SetInt(GlobalVariableInfor.Days + GlobalVariableInfor.ResetLotteryCountKey, resetCount);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.UseLotteryCount);
            Debug.LogError("过了12点重置转盘次数2");
        }else if(hours>=12&& resetCount >= 1)
        {
            resetCount--;
            resetCount = resetCount <= 0 ? 0 : resetCount;
            PlayerPrefs.SetInt(GlobalVariableInfor.Days + GlobalVariableInfor.ResetLotteryCountKey, resetCount);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.UseLotteryCount);
            Debug.LogError("过了12点重置转盘次数1");
        }
        else if(hours >= 0 && resetCount >= 2)
        {
            resetCount--;
            resetCount = resetCount <= 0 ? 0 : resetCount;
            PlayerPrefs.SetInt(GlobalVariableInfor.Days + GlobalVariableInfor.ResetLotteryCountKey, resetCount);
            PlayerPrefs.DeleteKey(GlobalVariableInfor.UseLotteryCount);
            Debug.LogError("过了0点重置转盘次数");
        }
    }
}
