/*
 * Checks localization, event reporting, Lean's damping and deferred destroy, and the two singleton
 * bases. Tests that need scenes launch through Play, while the others call static helpers
 * directly.
 */
using Lean.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 17 to 19: localization, event reports, helpers.</summary>
public class SupportTests
{
    [Fact]
    public void LocalizeShowsItsKeysTextAndAnEmptyKeyKeepsTheLabel()
    {
        Play.Start();
        Assert.Equal("吞噬黑洞", Play.Text("GameTitle"));
        // The English text is read straight from LocalizationData for the same key.
        Assert.Equal("Hole Eater", new LocalizationData().GetText("GameTitle", LanguageType.English));
        GameObject label = new GameObject("label");
        label.AddComponent<Text>().text = "keep";
        // A Localize added in code has an empty key, and a frame later the label still reads keep.
        label.AddComponent<Localize>();
        Play.Run("wait 0.1");
        Assert.Equal("keep", label.GetComponent<Text>().text);
    }

    [Fact]
    public void EventsReachTheJavaSideAsPairs()
    {
        Play.Start(4, (GlobalVariableInfor.GetRewardOfNew, 1));
        Play.Run("click m_WithdrawButton");
        Assert.Contains("com.elvotro.UMEvent.gameEvent(UI_Withdraw, 提现页面打开-0)", Play.Log);
        Assert.Contains("CollectInfoEvent UI_Withdraw 提现页面打开,0", Play.Log);
        // Arguments are joined in pairs: a key and a value with "-", pairs with "|", so a, b, c, d
        // give a-b|c-d and no arguments give nothing.
        GameInfoEvent.SendGameEvent(GameEventType.DailySign, "a", "b", "c", "d");
        GameInfoEvent.SendGameEvent(GameEventType.UI_Quest);
        Assert.Contains("gameEvent(DailySign, a-b|c-d)", Play.Log);
        Assert.Contains("gameEvent(UI_Quest, )", Play.Log);
    }

    [Fact]
    public void DampenFactorEasesByElapsedTimeOrJumps()
    {
        // 1 - e^(-10 * 0.1) = 1 - e^-1 ≈ 0.632, while a negative speed returns 1, a jump to the
        // target.
        Assert.Equal(0.632f, LeanHelper.DampenFactor(10, 0.1f), 3);
        Assert.Equal(1f, LeanHelper.DampenFactor(-1, 0.1f));
    }

    [Fact]
    public void LeanDestroyRemovesTheObjectAtTheEndOfTheFrame()
    {
        Play.Start(0);
        GameObject go = new GameObject("doomed");
        Assert.Null(LeanHelper.Destroy(go));
        // Unity's overloaded equality reports an object as null once destroyed; it is still alive
        // right after the call and gone a frame later.
        Assert.True(go != null);
        Play.Run("wait 0.02");
        Assert.True(go == null);
    }

    [Fact]
    public void SingletonsGiveOneInstance()
    {
        Play.Start(0);
        Assert.Same(SingletonBase<BuildSetting>.Instance, SingletonBase<BuildSetting>.Instance);
        PlatformSetting placed = new GameObject("platform").AddComponent<PlatformSetting>();
        Assert.Same(placed, MonoSingletonBase<PlatformSetting>.Instance);
        // Play.Start resets the static instance, so the next lookup builds a new object named
        // (Singleton)PlatformSetting and keeps returning it.
        Play.Start(0);
        PlatformSetting made = MonoSingletonBase<PlatformSetting>.Instance;
        Assert.Equal("(Singleton)PlatformSetting", made.name);
        Assert.Same(made, MonoSingletonBase<PlatformSetting>.Instance);
    }
}
