/*
 * Checks the red packet hub and its five panels by launching the game through Play, clicking and
 * tapping named objects, waiting in game time, and reading back screen text, saved prefs and the
 * log. Each test calls Play.Start, which resets statics and prefs, so a test sees only its own
 * prefs. Prefs passed to Play.Start exist before launch; Play.Prefs after Start changes values
 * only for code that reads them later. Objects are looked up by name, and the last one made wins,
 * so a reopened panel is found rather than a closed one.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 9 to 16: the red packet hub and its panels.</summary>
public class RedPacketTests
{
    /// <summary>
    /// Most tests pass this pref to Play.Start so the key already reads 1 at launch; the new-player
    /// test leaves it unset and opens the packet through m_OpenButtonOfNew instead.
    /// </summary>
    static readonly (string, object) Claimed = (GlobalVariableInfor.GetRewardOfNew, 1);

    /// <summary>
    /// Throws, and so fails the test, if no object has that name or it has no Button.
    /// </summary>
    static bool Interactable(string name) => Play.Object(name).GetComponent<Button>().interactable;

    [Fact]
    public void HubShowsBalanceCooldownThenJellyAndOpensEachPanel()
    {
        // The cooldown began 30 s before launch, so with a one-minute cooldown about 30 s remain;
        // the regex allows a second either way.
        Play.Start(4, Claimed, (GlobalVariableInfor.P_HaveMoney, 12.5f), (GlobalVariableInfor.CoolingTime, DateTime.Now.AddSeconds(-30).ToString()));
        Assert.Equal("12.50元", Play.Text("m_HasMoneyText"));
        Assert.Matches("^00:(29|30|31)$", Play.Text("m_CoolingTimeText"));
        // The rain button stays disabled while the cooldown runs.
        Assert.False(Interactable("m_RedGiftRainButton"));
        Assert.True(Play.Object("m_RedPointOfDaily").activeSelf);
        Assert.NotEqual(0f, Play.Object("m_ArrowTrans").transform.eulerAngles.z);
        // Moving the start two minutes back puts the cooldown past its end, so within the next 1.5
        // s the text clears and the packet effect appears.
        Play.Prefs((GlobalVariableInfor.CoolingTime, DateTime.Now.AddMinutes(-2).ToString()));
        Play.Run("wait 1.5");
        Assert.Equal("", Play.Text("m_CoolingTimeText"));
        Assert.NotNull(Play.Object("RedPacketEffect(Clone)"));
        // All five buttons are clicked before any panel is checked; each panel is then found by
        // its clone name.
        foreach (string button in new[] { "m_WithdrawButton", "m_LotteryButton", "m_RedGiftTaskButton", "m_DailyCheckButton", "m_RedGiftRainButton" })
        {
            Play.Run("click MainPanel(Clone)/" + button);
        }
        foreach (string panel in new[] { "WithdrawPanel", "LotteryPanel", "RedPacketTaskPanel", "DailySignInPanel", "RedPacketRainPanel" })
        {
            Assert.NotNull(Play.Object(panel + "(Clone)"));
        }
    }

    [Fact]
    public void CooldownShowsMinutesAndSecondsLeft()
    {
        // Started 52 s earlier with the one-minute cooldown, so 8 s remain; 6 to 8 allows for time
        // passing during launch.
        Play.Start(4, Claimed, (GlobalVariableInfor.CoolingTime, DateTime.Now.AddSeconds(-52).ToString()));
        Assert.Matches("^00:0[678]$", Play.Text("m_CoolingTimeText"));
        // Each pair sets the cooldown length in minutes and the text expected after the next
        // update. With 52 s elapsed, 3 minutes leaves 02:08 and 20 leaves 19:08, while 61 minutes
        // is expected to show nothing.
        foreach ((float minutes, string shown) in new[] { (3f, "^02:0[678]$"), (20f, "^19:0[678]$"), (61f, "^$") })
        {
            // The cooldown length is a private instance field, so it is written by reflection on
            // the live MainSceneManager and read again on the next frame.
            typeof(MainSceneManager).GetField("m_CoolingTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(MainSceneManager.Instance, minutes);
            Play.Run("wait 0.1");
            Assert.Matches(shown, Play.Text("m_CoolingTimeText"));
        }
    }

    [Fact]
    public void NewPlayerPacketPaysPartOfTheFirstTierIntoTheBalance()
    {
        // No prefs, so the new-player packet is unclaimed and its open button is present.
        Play.Start();
        Play.Run("click m_OpenButtonOfNew");
        Assert.Equal("13.50元", Play.Text("m_GetCashText"));
        Assert.Contains("13.50 元", Play.Text("m_BalanceText"));
        // The payout of 13.5 goes straight into the saved balance, which started at zero.
        Assert.Equal(13.5f, GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney));
        Assert.Contains("gameEvent(StarterPacket, 新手红包领取-0)", Play.Log);
    }

    /// <summary>Opens a red packet popup as a win would, after the launch, with <paramref name="prefs"/> set; returns its payout.</summary>
    static float CashPacket(float balance, params (string, object)[] prefs)
    {
        Play.Start(4, Claimed, (GlobalVariableInfor.P_HaveMoney, balance));
        Play.Prefs(prefs);
        // Loads and shows the red packet canvas directly, as a win would.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
        Play.Run("wait 0.1");
        // The tip states the amount still missing before 50 can be withdrawn; a balance of 13.5
        // gives 再赚取36.50元可提现.
        Assert.Equal($"-> 再赚取{50 - balance:f2}元可提现 <-", Play.Text("m_TipsForCash"));
        Play.Run("click m_OpenButtonOfCash");
        // The saved balance must equal the old balance plus the shown payout, to two decimals.
        Assert.Equal(balance + Play.Paid(), GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney), 2);
        return Play.Paid();
    }

    [Fact]
    public void CashPacketPaysAfterTheVideoByTheDaysRules()
    {
        // At the default reward count, the payout lies between 1.25 and 2.5.
        Assert.InRange(CashPacket(13.5f), 1.25f, 2.5f);
        // Checked before the next CashPacket call, which restarts the game and replaces the log.
        Assert.Contains("AD video RedGift RewardVideoAD_OpenRedGift", Play.Log);
        Assert.Equal(1, GlobalVariableInfor.GetCompleteRedPacketCount());
        // Each range's upper bound is twice its lower: reward counts of 3 and 6 under the key with
        // "1" prepended give smaller payouts, and 8 cumulative days gives a larger one.
        Assert.InRange(CashPacket(13.5f, ("1" + GlobalVariableInfor.RewardCount_TodayKey, 3)), 0.62f, 1.25f);
        Assert.InRange(CashPacket(13.5f, ("1" + GlobalVariableInfor.RewardCount_TodayKey, 6)), 0.1f, 0.2f);
        Assert.InRange(CashPacket(13.5f, (GlobalVariableInfor.CumulativeDays, 8)), 3.55f, 7.1f);
    }

    [Fact]
    public void CashPacketStopsAtTheDaysCap()
    {
        // From 25.9 the payout is cut to 0.1, which brings the balance to 26.00; a game started at
        // 26 shows no RedGiftPanel when the canvas is loaded.
        Assert.Equal(0.1f, CashPacket(25.9f), 3);
        Play.Start(4, Claimed, (GlobalVariableInfor.P_HaveMoney, 26f));
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
        Play.Run("wait 0.1");
        Assert.Null(Play.Find<RedGiftPanel>());
    }

    [Fact]
    public void WithdrawShowsTiersSelectsOneAndRefusesAboveTheBalance()
    {
        // A balance of 60 covers the 50 tier but not 100.
        Play.Start(4, Claimed, (GlobalVariableInfor.P_HaveMoney, 60f));
        Play.Run("click m_WithdrawButton", "wait 0.1");
        Assert.Equal(new[] { "50元", "100元", "200元", "300元" }, Enumerable.Range(0, 4).Select(i => Play.Text("Withdraw_" + i + "/m_CashText")));
        Assert.Equal("60.00 元", Play.Text("WithdrawPanel(Clone)/m_BalanceText"));
        Assert.Contains("gameEvent(UI_Withdraw, 提现页面打开-0)", Play.Log);
        // Selecting the 100 tier moves the highlight off the first tier.
        Play.Run("click Withdraw_1", "wait 0.1");
        Assert.True(Play.Object("Withdraw_1").transform.Find("m_SelectObj").gameObject.activeSelf);
        Assert.False(Play.Object("Withdraw_0").transform.Find("m_SelectObj").gameObject.activeSelf);
        Play.Run("click WithdrawPanel(Clone)/m_WithdrawButton", "wait 0.1");
        // Withdrawing 100 from 60 brings up the balance-short tip, which is gone a second later.
        Assert.Equal("余额不足", Play.Text("Tips(Clone)/m_Text"));
        Play.Run("wait 1");
        Assert.Null(Play.Object("Tips(Clone)"));
        // Reopening the panel selects the first tier, 50, again, and 50 from 60 brings up no tip.
        Play.Run("click WithdrawPanel(Clone)/m_BackButton", "click m_WithdrawButton", "wait 0.1");
        Assert.True(Play.Object("Withdraw_0").transform.Find("m_SelectObj").gameObject.activeSelf);
        Play.Run("click WithdrawPanel(Clone)/m_WithdrawButton", "wait 0.1");
        Assert.Null(Play.Object("Tips(Clone)"));
    }

    /// <summary>
    /// Adds the six shard counts; a key never saved reads as 0 in PlayerPrefs, so right after
    /// Play.Start the sum is 0.
    /// </summary>
    static int Shards() => new[] { GlobalVariableInfor.OneHundredDebris, GlobalVariableInfor.iPhoneDebris, GlobalVariableInfor.HonourDebris,
        GlobalVariableInfor.AirPodsDebris, GlobalVariableInfor.TwoHundredDebris, GlobalVariableInfor.JingDongCardDebris }.Sum(k => PlayerPrefs.GetInt(k));

    [Fact]
    public void WheelSpinsFreeThenByVideoThenRunsOut()
    {
        Play.Start(4, Claimed);
        Play.Run("click m_LotteryButton", "wait 0.1");
        // Ten spins are left and the first one is free.
        Assert.Equal("(剩余10次)", Play.Text("m_RemainingCountText"));
        Assert.Equal("0.3元红包", Play.Text("Lottery_1/m_NameText"));
        Assert.Contains("m_FreeContent: 免费抽奖", Play.Screen);
        Transform wheel = Play.Object("m_LotteryObj").transform;
        float turned = 0, last = wheel.eulerAngles.z;
        Play.Run("click m_DrawButtonObj");
        for (int i = 0; i < 10; i++)
        {
            Play.Run("wait 0.1");
            // Folds each frame's change of angle into -180 to 180 before taking its size, so
            // crossing 0 counts as a small turn: 350 to 10 gives (10 - 350 + 540) % 360 - 180 =
            // 20. Adding 540 keeps the dividend positive, since both angles lie in 0 to 360.
            turned += Math.Abs((wheel.eulerAngles.z - last + 540) % 360 - 180);
            last = wheel.eulerAngles.z;
        }
        Assert.True(turned > 360, "the wheel turned " + turned + " degrees in its first second");
        // While the wheel turns, the draw button is disabled and the light of slot 1 is on.
        Assert.False(Interactable("m_DrawButtonObj"));
        Assert.True(Play.Object("Light_1").transform.GetChild(0).gameObject.activeSelf);
        // About four seconds after the click the spin ends with a tip naming 1 to 3 shards. Every
        // count started at 0, so the total equals that number.
        Play.Run("wait 3.1");
        Assert.Matches(@"^获得.*碎片\*[123]$", Play.Text("Tips(Clone)/m_Text"));
        Assert.Equal(int.Parse(Play.Text("Tips(Clone)/m_Text").Split('*')[1]), Shards());
        Assert.Equal($"{GlobalVariableInfor.GetOneHundredDebrisNumber()}/15", Play.Text("Lottery_1/m_ProcessValueText"));
        Assert.Equal("(剩余9次)", Play.Text("m_RemainingCountText"));
        // After a second spin the next one needs a video; the third spin plays it and brings the
        // used count to 3.
        Play.Run("click m_DrawButtonObj", "wait 4.1");
        Assert.Contains("m_VideoContent: 看视频抽奖", Play.Screen);
        Play.Run("click m_DrawButtonObj", "wait 4.1");
        Assert.Contains("AD video RedGift RewardVideoAD_UseLottery", Play.Log);
        Assert.Equal(3, GlobalVariableInfor.GetUseLotteryCount());
        // Marking all 10 spins used and reopening the wheel shows the no-spins content and tip.
        Play.Prefs((GlobalVariableInfor.UseLotteryCount, 10));
        Play.Run("click LotteryPanel(Clone)/m_BackButton", "click m_LotteryButton", "wait 0.1", "click m_DrawButtonObj", "wait 0.1");
        Assert.Contains("m_NullContent: 次数已用完", Play.Screen);
        Assert.Equal("今天转盘次数已用完,请明天再来!", Play.Text("Tips(Clone)/m_Text"));
        Play.Run("click m_HarvestAddressButton", "click m_SureButton", "wait 0.1");
        Assert.Equal("已保存", Play.Text("Tips(Clone)/m_Text"));
    }

    [Fact]
    public void FifteenCashShardsGiveTheCashPacket()
    {
        // The cash tier holds 15 shards; starting with 16 pays its 0.3 packet as soon as the wheel
        // opens and leaves the count at 0, not 1.
        Play.Start(4, Claimed, (GlobalVariableInfor.P_HaveMoney, 1f));
        Play.Prefs((GlobalVariableInfor.OneHundredDebris, 16));
        Play.Run("click m_LotteryButton", "wait 0.1");
        Assert.Equal(0.3f, Play.Paid(), 3);
        Assert.Equal(0, GlobalVariableInfor.GetOneHundredDebrisNumber());
        Assert.Contains("gameEvent(WheelPacketGet, 转盘红包碎片集满获得红包-0)", Play.Log);
    }

    [Fact]
    public void PrizesAtFiftyFiveShardsTurnIntoCashShards()
    {
        Play.Start(4, Claimed);
        // Four prizes sit at 55 and the card prize at 70, which is expected to show as 60/60.
        Play.Prefs((GlobalVariableInfor.iPhoneDebris, 55), (GlobalVariableInfor.HonourDebris, 55), (GlobalVariableInfor.AirPodsDebris, 55),
            (GlobalVariableInfor.TwoHundredDebris, 55), (GlobalVariableInfor.JingDongCardDebris, 70));
        Play.Run("click m_LotteryButton", "wait 0.1");
        Assert.Equal("60/60", Play.Text("Lottery_6/m_ProcessValueText"));
        for (int i = 0; i < 4; i++)
        {
            Play.Run("click m_DrawButtonObj", "wait 4.1");
        }
        // The prize shards still sum to 55 * 4 + 70 = 290, so none of them grew, and the cash
        // count ends between 4 and 8 after four spins.
        Assert.Equal(55 * 4 + 70, Shards() - GlobalVariableInfor.GetOneHundredDebrisNumber());
        Assert.InRange(GlobalVariableInfor.GetOneHundredDebrisNumber(), 4, 8);
    }

    [Fact]
    public void PendingResetsClearTheUsedSpinsOncePerHalfDay()
    {
        // Taken before the launch because the expected counts differ before and after noon.
        bool afternoon = DateTime.Now.Hour >= 12;
        // Starting with all 10 spins used, the morning run clears them and sets the day's reset
        // count to 1; in the afternoon the count stays 0.
        Play.Start(2.1f, Claimed, (GlobalVariableInfor.UseLotteryCount, 10));
        Play.Run("wait 1.6");
        Assert.Equal(0, GlobalVariableInfor.GetUseLotteryCount());
        Assert.Equal(afternoon ? 0 : 1, GlobalVariableInfor.GetResetLotteryCountOfTodays());
        // A trip to the level and back home in the same run does not clear them a second time.
        Play.Prefs((GlobalVariableInfor.UseLotteryCount, 10));
        Play.Run("click Playbtn", "click Home", "wait 1.6");
        Assert.Equal(10, GlobalVariableInfor.GetUseLotteryCount());
        // With the reset already counted under the key with "1" prepended, a new launch clears the
        // spins only in the afternoon.
        Play.Start(2.1f, Claimed, (GlobalVariableInfor.UseLotteryCount, 10), ("1" + GlobalVariableInfor.ResetLotteryCountKey, 1));
        Play.Run("wait 1.6");
        Assert.Equal(afternoon ? 0 : 10, GlobalVariableInfor.GetUseLotteryCount());
    }

    [Fact]
    public void PacketRainCountsDownCatchesAndPaysACentAPacket()
    {
        Play.Start(4, Claimed, (GlobalVariableInfor.P_HaveMoney, 1f));
        // A rain count of 1 already saved, so a finished rain is expected to raise it to 2.
        Play.Prefs((GlobalVariableInfor.OpenRedPacketRainNumber, 1));
        Play.Run("click m_RedGiftRainButton", "wait 0.1");
        // The rain starts with a video and a three-second countdown, then shows 开始.
        Assert.Equal("3", Play.Text("m_CountDownTimeText"));
        Assert.Contains("AD video RedGift RewardVideoAD_RedGiftRain", Play.Log);
        Play.Run("wait 3");
        Assert.Equal("开始", Play.Text("m_CountDownTimeText"));
        // Two taps a second after the start catch two packets; when the panel closes, the popup
        // pays 0.01 each, 0.02 in all, and a one-minute cooldown begins.
        Play.Run("wait 1", "tap RedPacketPrefab(Clone)", "tap RedPacketPrefab(Clone)", "wait 0.1");
        Assert.Equal("已经接到2个红包", Play.Text("m_GetCountText"));
        Play.Run("wait 9.5");
        Assert.Null(Play.Object("RedPacketRainPanel(Clone)"));
        Assert.Equal(0.02f, Play.Paid(), 3);
        Assert.Equal(2, GlobalVariableInfor.GetOpenRedPacketRainNumber());
        Assert.Matches("^(01:00|00:59)$", Play.Text("m_CoolingTimeText"));
    }

    [Fact]
    public void SignInClaimsOnlyAReachedDay()
    {
        Play.Start(4, Claimed, (GlobalVariableInfor.P_HaveMoney, 1f));
        Play.Run("click m_DailyCheckButton", "wait 0.1");
        Assert.Equal("可领取", Play.Text("Day_1/m_Description"));
        Assert.Equal("第二天", Play.Text("Day_2/m_Description"));
        // Day 3 is not reached, so selecting it leaves the claim button disabled.
        Play.Run("click Day_3", "wait 0.1");
        Assert.False(Interactable("m_GetRewardButton"));
        Play.Run("click Day_1", "wait 0.1");
        Assert.True(Play.Object("Day_1").transform.Find("m_SelectedImg").gameObject.activeSelf);
        // Claiming day 1 pays 0.2 to 0.3, marks the day claimed and disables the button again.
        Play.Run("click m_GetRewardButton", "wait 0.1");
        Assert.InRange(Play.Paid(), 0.2f, 0.3f);
        Assert.Equal("已领取", Play.Text("Day_1/m_Description"));
        Assert.False(Interactable("m_GetRewardButton"));
        Assert.Contains("gameEvent(DailySign, 签到参与-第1天签到)", Play.Log);
    }

    [Fact]
    public void TasksShowProgressGoAndPayWhenClaimed()
    {
        Play.Start(4, Claimed, (GlobalVariableInfor.P_HaveMoney, 1f));
        // Three completions fill task 1, and four watched videos leave task 4 one short of 5.
        Play.Prefs((GlobalVariableInfor.CompleteNumberKey, 3), (GlobalVariableInfor.WatchVideoCount, 4));
        Play.Run("click m_RedGiftTaskButton", "wait 0.1");
        Assert.Equal("● 通关3次", Play.Text("Task_1/m_TaskContentText"));
        Assert.Equal("3/3", Play.Text("Task_1/m_ProcessValueText"));
        Assert.Equal("0/1", Play.Text("Task_2/m_ProcessValueText"));
        Assert.Equal("4/5", Play.Text("Task_4/m_ProcessValueText"));
        Assert.True(Play.Object("Task_1").transform.Find("m_GetAwardButtonObj").gameObject.activeSelf);
        // Task 1's claim plays a non-reward video and pays 0.2 to 0.3 within 0.4 s.
        Play.Run("click Task_1/m_GetAwardButtonObj", "wait 0.4");
        Assert.InRange(Play.Paid(), 0.2f, 0.3f);
        Assert.Equal("已完成", Play.Text("Task_1/m_GoButtonObj/m_GoButtonText"));
        Assert.Contains("AD RedGift SceneVideoAD_GetTaskReward", Play.Log);
        // The Go buttons close the task panel and open the wheel for task 4 or the rain for task
        // 2.
        Play.Run("click m_CloseButtonOfOpen", "click Task_4/m_GoButtonObj", "wait 0.1");
        Assert.Null(Play.Object("RedPacketTaskPanel(Clone)"));
        Assert.NotNull(Play.Object("LotteryPanel(Clone)"));
        Play.Run("click LotteryPanel(Clone)/m_BackButton", "click m_RedGiftTaskButton", "click Task_2/m_GoButtonObj", "wait 0.1");
        Assert.NotNull(Play.Object("RedPacketRainPanel(Clone)"));
        // Fourteen seconds cover the whole rain; afterwards task 2 shows 1/1 and task 4 5/5, so
        // that rain counted toward both.
        Play.Run("wait 14", "click m_CloseButtonOfOpen", "click m_RedGiftTaskButton", "wait 0.1");
        Assert.Equal("1/1", Play.Text("Task_2/m_ProcessValueText"));
        Assert.Equal("5/5", Play.Text("Task_4/m_ProcessValueText"));
        // Task 4's claim plays a reward video, unlike task 1's.
        Play.Run("click Task_4/m_GetAwardButtonObj", "wait 0.4");
        Assert.Contains("AD video RedGift RewardVideoAD_GetTaskReward", Play.Log);
        Assert.Equal("已完成", Play.Text("Task_4/m_GoButtonObj/m_GoButtonText"));
    }
}
