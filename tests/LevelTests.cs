/*
 * Plays the game headlessly through the Play helper. Tests seed saved key and value pairs with
 * Play.Start or Play.Prefs, drive the scene with scripted steps (click, move, wait), then assert
 * on screen text, prefs, object state and the log. Claimed is the pair most tests seed next to
 * their own. Some tests call Play.Start again partway through. Assertions read the state left by
 * the steps before them, so the steps inside a test must keep their order.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 8: launch, start menu, eating, win, loss, navigation, skins, options.</summary>
public class LevelTests
{
    static readonly (string, object) Claimed = (GlobalVariableInfor.GetRewardOfNew, 1);

    [Fact]
    public void LaunchShowsCopyrightKeepsTheDaysAndLoadsTheSavedLevel()
    {
        // A saved lvl_num of 4 is expected to show as level 5, so the level text runs one ahead of
        // the saved number, just as the default 0 shows "1" elsewhere.
        Play.Start(0.1f, ("lvl_num", 4));
        Assert.Equal("© 版权所有", Play.Text("copyright"));
        BuildSetting.Instance.showCompanyInfo = false;
        Assert.Null(Play.Text("copyright"));
        BuildSetting.Instance.showCompanyInfo = true;
        Play.Run("wait 1");
        // After one more second, the day counters are expected to be set and the score menu is
        // still absent.
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalVariableInfor.CumulativeDays));
        Assert.Equal(1, GlobalVariableInfor.CanReviveAwardCount);
        Assert.Equal(2, GlobalVariableInfor.ResetLotteryCount);
        Assert.Null(Play.Find<Menu_Score_Manager>());
        Play.Run("wait 1.1");
        Assert.Equal("5", Play.Text("Current_lvl_txt"));
    }

    [Fact]
    public void DayBookkeepingMovesTheFirstDayForwardToTheReissuedDays()
    {
        // The loop marks days 1 to 3 under both reward keys: day 1 fills slots 0 and 3, day 3
        // fills slots 2 and 5, and slot 6 keeps the first play time from ten days back.
        string tenDaysAgo = DateTime.Today.AddDays(-10).ToString();
        (string, object)[] claimedDays = new (string, object)[7];
        for (int day = 1; day <= 3; day++)
        {
            claimedDays[day - 1] = (GlobalVariableInfor.RevivesRewardOfDays + day, 1);
            claimedDays[day + 2] = (GlobalVariableInfor.AlreadyRevivesAwardOfDays + day, 1);
        }
        claimedDays[6] = (GlobalVariableInfor.FirstGameTime, tenDaysAgo);
        Play.Start(1.5f, claimedDays);
        // The expected result is four cumulative days, with the first play time moved to three
        // days before today.
        Assert.Equal(4, PlayerPrefs.GetInt(GlobalVariableInfor.CumulativeDays));
        Assert.Equal(DateTime.Today.AddDays(-3), Convert.ToDateTime(GlobalVariableInfor.GetFirstGameTime()));
        Assert.Equal(1, GlobalVariableInfor.CanReviveAwardCount);
    }

    [Fact]
    public void DailyTasksAreClearedOnceADay()
    {
        Play.Start(1.5f, (GlobalVariableInfor.CompleteNumberKey, 2), (GlobalVariableInfor.WatchVideoCount, 3));
        // A plain start clears both daily counters. The second start seeds "1" + RefreshTask and
        // expects the completion count of 2 to survive.
        Assert.False(PlayerPrefs.HasKey(GlobalVariableInfor.CompleteNumberKey));
        Assert.False(PlayerPrefs.HasKey(GlobalVariableInfor.WatchVideoCount));
        Play.Start(1.5f, (GlobalVariableInfor.CompleteNumberKey, 2), ("1" + GlobalVariableInfor.RefreshTask, 1));
        Assert.Equal(2, GlobalVariableInfor.GetCompleteNumber());
    }

    [Fact]
    public void StartMenuIsDressedAndPlayStartsEating()
    {
        Play.Start();
        // The screen dump lists objects as "name: text", so a fresh save shows level 1, no gems
        // and zero money.
        string screen = Play.Screen;
        Assert.Contains("Current_lvl_txt: 1", screen);
        Assert.Contains("gemTxt: 0", screen);
        Assert.Contains("m_HasMoneyText: 0.00元", screen);
        Assert.Contains("MoreGame(Clone)", screen);
        Assert.Contains("m_OpenButtonOfNew", screen);
        // Skn6 starts locked because it carries a Skin_Lock(Clone) child.
        Assert.NotNull(Play.Object("Skn6").transform.Find("Skin_Lock(Clone)"));
        // MoreGame is expected to log a platform call. Playbtn hides the start menu, starts eating
        // and puts the retry and next buttons on screen.
        Play.Run("click MoreGame(Clone)", "click Playbtn");
        Assert.Contains("PlatformSetting MoreGame", Play.Log);
        Assert.False(Play.Object("StartMenu").activeSelf);
        Assert.True(EatTheBoxes.eatTheBoxes.Starttoeat);
        Assert.Contains("RetryButton(Clone)", Play.Screen);
        Assert.Contains("NextButton(Clone)", Play.Screen);
    }

    [Fact]
    public void TheHoleFreesPullsAndCountsTheBoxesNearIt()
    {
        Play.Start(4, Claimed);
        // Moving 3 along x and waiting 2 seconds is expected to count four boxes at 80 percent
        // cleaned. The bomb's body is made kinematic and the gem stays active.
        Play.Run("click Playbtn", "move 3 0", "wait 2");
        Assert.Equal(4, deactive_boxes.DeactiveBoxes.ScoreCounter);
        Assert.Equal(80f, deactive_boxes.DeactiveBoxes.Cleaned_percentage, 3);
        Assert.Equal("4", Play.Text("MainScore_txt"));
        Assert.True(Play.Object("bomb").GetComponent<Rigidbody>().isKinematic);
        Assert.True(Play.Object("gem").activeSelf);
    }

    [Fact]
    public void HoleMeshKeepsTheGroundAroundTheHoleScaled()
    {
        Play.Start(4, Claimed);
        Mesh ground = Play.Object("Ground").GetComponent<MeshFilter>().mesh;
        // The vertices getter returns a copy, so before is a snapshot that later mesh edits do not
        // change.
        Vector3[] before = ground.vertices;
        Play.Run("move 3 0", "wait 0.1");
        Vector3[] after = ground.vertices;
        int moved = 0;
        for (int i = 0; i < before.Length; i++)
        {
            // These comparisons use the 1e-5 tolerance, so float noise alone does not count as a
            // move.
            if (after[i] != before[i])
            {
                // Each moved vertex must shift by exactly (3, 0, 7), nine must move, and
                // afterwards one vertex sits at (3.75, 0, 0).
                Assert.Equal(before[i] + new Vector3(3, 0, 7), after[i]);
                moved++;
            }
        }
        Assert.Equal(9, moved);
        Assert.Contains(new Vector3(3.75f, 0, 0), after);
    }

    [Fact]
    public void CircleTurnsBySpeedTimesTime()
    {
        Play.Start(4, Claimed);
        Transform circle = Play.Object("Circle").transform;
        float start = circle.eulerAngles.y;
        Play.Run("wait 0.5");
        // Adding 360 before the modulo unwraps across the 0/360 edge of eulerAngles. For example,
        // a start of 350 and an end of 35 gives (35 - 350 + 360) % 360 = 45.
        Assert.Equal(45f, (circle.eulerAngles.y - start + 360) % 360, 1);
    }

    [Fact]
    public void TheCarDrivesWhileEatingAndBlastsTheBoxesLoose()
    {
        Play.Start(4, Claimed);
        Transform car = Play.Object("car").transform;
        Play.Run("wait 2");
        // Before Playbtn the car holds at x = -110. Once eating starts it moves right. After 20
        // more seconds it is inactive, and the box is a free, unparented body.
        Assert.Equal(-110f, car.position.x, 3);
        Play.Run("click Playbtn", "wait 2");
        Assert.True(car.position.x > -110f);
        Play.Run("wait 20");
        Assert.False(car.gameObject.activeSelf);
        GameObject box = Play.Object("box");
        Assert.False(box.GetComponent<Rigidbody>().isKinematic);
        Assert.Null(box.transform.parent);
    }

    [Fact]
    public void TheLastBoxWinsTheLevel()
    {
        Play.Start(4, Claimed);
        // Eating at (3, 0), then at (-3, 0), clears the level, and later win tests reuse this
        // path. A win from lvl_num 0 saves 1, adds one gem and one completion, shows a best score
        // of 5 and plays the first card once.
        Play.Run("click Playbtn", "move 3 0", "wait 2", "move -3 0", "wait 2");
        Assert.Equal("已经全部清除!", Play.Text("Cleared"));
        Assert.Equal("1", Play.Text("level_no"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_num"));
        Assert.Equal(1, PlayerPrefs.GetInt("GemAmount"));
        Assert.Equal(1, GlobalVariableInfor.GetCompleteNumber());
        Assert.Equal("最高分: 5", Play.Text("NextLevel_score_txt"));
        Assert.Equal(1, Play.Find<Menu_Score_Manager>().Cards[0].playCount);
        Assert.NotNull(Play.Text("m_TipsForCash"));
    }

    [Fact]
    public void WinningTheLastLevelWrapsToTheSecond()
    {
        // A win from 59 saves 1, so the last level wraps to the second; a win from 58 saves 59.
        Play.Start(4, Claimed, ("lvl_num", 59));
        Play.Run("click Playbtn", "move 3 0", "wait 2", "move -3 0", "wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_num"));
        Play.Start(4, Claimed, ("lvl_num", 58));
        Play.Run("click Playbtn", "move 3 0", "wait 2", "move -3 0", "wait 2");
        Assert.Equal(59, PlayerPrefs.GetInt("lvl_num"));
    }

    [Fact]
    public void TheBombShakesTheCameraAndLosesTheLevel()
    {
        Play.Start(4, Claimed);
        Transform cam = Camera.main.transform;
        Vector3 home = cam.localPosition;
        // The shake is playing 0.3 seconds after the move to (0, 5) and has stopped a second
        // later, with the camera back at its local home.
        Play.Run("click Playbtn", "move 3 0", "wait 2", "move 0 5", "wait 0.3");
        Assert.True(cam.GetComponent<CameraShake>().isPlaying);
        Play.Run("wait 1");
        Assert.False(cam.GetComponent<CameraShake>().isPlaying);
        Assert.Equal(home, cam.localPosition);
        Assert.Equal("进度80%", Play.Text("Percentage_txt"));
        Assert.Equal("游戏失败", Play.Text("FailTitle"));
        Assert.NotNull(Play.Text("m_TipsForCash"));
    }

    [Fact]
    public void ABombBlocksTheWin()
    {
        Play.Start(4, Claimed);
        // After the bomb is hit, the same clearing path no longer wins, and lvl_num stays 0.
        Play.Run("click Playbtn", "move 0 5", "wait 2", "move 3 0", "wait 2", "move -3 0", "wait 2");
        Assert.False(deactive_boxes.DeactiveBoxes.win);
        Assert.Equal(0, PlayerPrefs.GetInt("lvl_num"));
    }

    [Fact]
    public void RetryHomeAndThePopupsCloseNavigateTheLevels()
    {
        Play.Start(4, Claimed);
        Play.Run("click Playbtn", "click RetryButton(Clone)", "wait 0.1");
        Assert.False(Play.Object("StartMenu").activeSelf);
        Play.Run("click Home", "wait 0.1");
        Assert.True(Play.Object("StartMenu").activeSelf);
        // Closing the cash popup after a loss returns to the menu on level 1, and after a win
        // returns to it on level 2, with the completed video ad logged.
        Play.Run("click Playbtn", "move 0 5", "wait 2", "click m_CloseButtonOfCash", "wait 0.1");
        Assert.True(Play.Object("StartMenu").activeSelf);
        Assert.Equal("1", Play.Text("Current_lvl_txt"));
        Play.Run("click Playbtn", "move 3 0", "wait 2", "move -3 0", "wait 2", "click m_CloseButtonOfCash", "wait 0.1");
        Assert.Equal("2", Play.Text("Current_lvl_txt"));
        Assert.Contains("AD SceneVideoAD Complete", Play.Log);
        // With P_HaveMoney seeded at 26, Retrybtn on the fail screen is expected to restart level
        // 2 without showing the start menu.
        Play.Prefs((GlobalVariableInfor.P_HaveMoney, 26f));
        Play.Run("click Playbtn", "move 0 5", "wait 2", "click Retrybtn", "wait 0.1");
        Assert.False(Play.Object("StartMenu").activeSelf);
        Assert.Equal("2", Play.Text("Current_lvl_txt"));
    }

    [Fact]
    public void SkipAndNextSteerTheCameraIntoTheNextLevel()
    {
        Play.Start(4, Claimed);
        // The skip button hands the camera to seeksteer; 1.1 seconds later level 2 is entered with
        // eating already on.
        Play.Run("click Playbtn", "click NextButton(Clone)", "wait 1");
        Assert.True(Camera.main.GetComponent<seeksteer>().enabled);
        Play.Run("wait 1.1");
        Assert.Equal("2", Play.Text("Current_lvl_txt"));
        Assert.True(Play.Object("enter_hole").activeSelf);
        Assert.True(EatTheBoxes.eatTheBoxes.Starttoeat);
        Play.Prefs((GlobalVariableInfor.P_HaveMoney, 26f));
        Play.Run("move 3 0", "wait 2", "move -3 0", "wait 2");
        Vector3 cam = Camera.main.transform.position;
        // After a win, Nextbtn must move the camera within a second and reach level 3 after
        // another 1.1 seconds. Skipping from lvl_num 59 then wraps to 1, as a win does.
        Play.Run("click Nextbtn", "wait 1");
        Assert.NotEqual(cam, Camera.main.transform.position);
        Play.Run("wait 1.1");
        Assert.Equal("3", Play.Text("Current_lvl_txt"));
        Play.Start(4, Claimed, ("lvl_num", 59));
        Play.Run("click Playbtn", "click NextButton(Clone)", "wait 2.1");
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_num"));
    }

    [Fact]
    public void SkinsUnlockByVideoOrGemsAndAreWornAtTheNextStart()
    {
        Play.Start(4, Claimed, ("GemAmount", 30));
        // Skn1 unlocks through a video, counting one watch.
        Play.Run("click Skins", "click Skn1");
        Assert.Equal(1, PlayerPrefs.GetInt("chr_unlcok_1"));
        Assert.Equal(1, GlobalVariableInfor.GetWatchVideoCount());
        Play.Run("click Skn2", "click Skn2", "click Skn0", "click Skn3");
        // From 30 gems, 5 remain, so Skn2 and Skn3 cost 25 together and the second Skn2 click
        // takes nothing. The label name ends in a space, as looked up.
        Assert.Equal("5", Play.Text("gem_txt_skins "));
        Assert.Equal(3, PlayerPrefs.GetInt("chrindx"));
        Assert.False(Play.Object("Skn3").transform.Find("Skin_Lock(Clone)").gameObject.activeSelf);
        // The chosen skin is expected on Charactor3, not Charactor1, after going home.
        Play.Run("click close_Skins", "click Playbtn", "click Home", "wait 0.1");
        Assert.True(Play.Object("Charactor3").activeSelf);
        Assert.False(Play.Object("Charactor1").activeSelf);
    }

    [Fact]
    public void SkinPricesAreTakenOnceAndOnlyWhenAffordable()
    {
        Play.Start(4, Claimed, ("GemAmount", 100));
        // From 100 gems, buying Skn2 to Skn6 leaves 15, so 85 is spent and the repeat clicks take
        // nothing. With 9 gems, Skn2 stays locked and no gems are taken.
        Play.Run("click Skins", "click Skn2", "click Skn3", "click Skn4", "click Skn5", "click Skn6", "click Skn2", "click Skn6");
        Assert.Equal(15, PlayerPrefs.GetInt("GemAmount"));
        Assert.Equal(6, PlayerPrefs.GetInt("chrindx"));
        Play.Start(4, Claimed, ("GemAmount", 9));
        Play.Run("click Skins", "click Skn2");
        Assert.Equal(9, PlayerPrefs.GetInt("GemAmount"));
        Assert.Equal(0, PlayerPrefs.GetInt("chr_unlcok_2"));
    }

    [Fact]
    public void OptionsToggleSoundAndVibrationAndOneMusicPlayerLasts()
    {
        Play.Start(4.2f, Claimed);
        AudioSource music = BGMController.Instance.GetComponent<AudioSource>();
        // Music is playing from the start, the options panel animator enters Options, and
        // Viberation saves vib_mode 1.
        Assert.True(music.isPlaying);
        Play.Run("click Options_btn");
        Assert.True(Play.Object("OptionsPanel").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Options"));
        Play.Run("click Viberation");
        Assert.Equal(1, PlayerPrefs.GetInt("vib_mode"));
        Play.Run("click Playbtn", "click Home", "wait 2.5");
        // A trip to play and back home must leave a single BGMController. Each sound click flips
        // snd_mode and pauses or resumes the same AudioSource.
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(BGMController)));
        Play.Run("click sound");
        Assert.Equal(1, PlayerPrefs.GetInt("snd_mode"));
        Assert.False(music.isPlaying);
        Play.Run("click sound");
        Assert.True(music.isPlaying);
    }
}
