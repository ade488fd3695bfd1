// The ads and SDK jobs.
using System;
using System.Linq;
using System.Threading;
using AdvertisingPack;
using FyberPlugin;
using SdkTools;
using UnityEngine;
using Xunit;

public class AdsJobsTests : GameTest, IDisposable
{
    /// <summary>
    /// Names of environment variables. Setting each to "test" before Load makes
    /// AdsManager.adController a FyberController, as PauseAndLoseShowAnInterstitial asserts.
    /// Dispose clears them again, so a plain Load gives the keyless case of
    /// WithoutKeysNoAdStartsAndNothingFails.
    /// </summary>
    internal static readonly string[] FyberKeys = { "WuXavW9203NkJy40603820cVVktRHe", "fd67884056NrjSgxk9322ixtfgLVVaHP" };
    /// <summary>
    /// Another environment variable name. Only CuebiqRegistersItsStartOnlyWithItsKey sets it, and
    /// Dispose clears it.
    /// </summary>
    const string CuebiqKey = "CsvLmDiEtC1739Mr41224650xhrW";

    /// <summary>
    /// The controller taken right after LoadWithKeys. FailedLoadsRetryThreeTimes keeps querying it
    /// after a second Load, which holds only because the same controller answers then.
    /// </summary>
    BaseAdController ads;

    /// <summary>
    /// Fyber.HasFill and the key variables are set before Load, because the load is what builds the
    /// ad controller. With fill false, requests bring no ad, which drives the retry and late-load
    /// cases.
    /// </summary>
    GameController LoadWithKeys(bool fill = true)
    {
        Fyber.HasFill = fill;
        foreach (string id in FyberKeys) Environment.SetEnvironmentVariable(id, "test");
        GameController gc = Load();
        ads = AdsManager.adController;
        return gc;
    }

    /// <summary>
    /// Hides the inherited Dispose. Environment variables are process-wide, so they are cleared
    /// before base.Dispose; otherwise keys would leak into the next test's Load.
    /// </summary>
    public new void Dispose()
    {
        foreach (string id in FyberKeys) Environment.SetEnvironmentVariable(id, null);
        Environment.SetEnvironmentVariable(CuebiqKey, null);
        base.Dispose();
    }

    [Fact]
    public void PauseAndLoseShowAnInterstitial()
    {
        GameController gc = LoadWithKeys();
        Assert.True(ads is FyberController && ads.IsInterstitialReady());
        gc.OpenShop();
        gc.SetPause();
        Assert.True(ads.IsInterstitialReady());
        gc.CloseShop();
        gc.SetPause();
        Assert.False(ads.IsInterstitialReady());
        Host.Step(3);                               // shown, finished and requested again
        Assert.True(ads.IsInterstitialReady());
        // Fyber.Requests counts every request since LoadWithKeys, not just those after the pause.
        Assert.Equal(3, Fyber.Requests);
        gc.SetPause();                              // "pause" waits 60 s after the last ad
        Assert.True(ads.IsInterstitialReady());
        Host.RunFor(30);                            // "lose" waits 30 s
        AdsManager.Instance.Show("lose");
        Assert.False(ads.IsInterstitialReady());
    }

    [Fact]
    public void AnAdLoadedWithinThreeSecondsIsShownALaterOneIsNot()
    {
        GameController gc = LoadWithKeys(fill: false);
        AdsManager.Instance.ShowRewardedVideo();    // marks the time; no load comes
        Host.Step(10);
        // Wall-clock time, not game time. The video's later load lands about 4 s after the mark
        // set above, past the three-second window named in the test.
        Thread.Sleep(4000);
        Fyber.HasFill = true;
        int scores = gc.scores;
        // HasFill is switched on only now, so the interstitial's load comes at once while the
        // video's comes late.
        gc.SetPause();                              // requests the interstitial, which then requests the video
        Host.Step();
        Assert.False(ads.IsInterstitialReady());    // loaded at once and invoked
        Host.Step(5);
        Assert.True(ads.IsRewardedVideoReady());    // loaded 4 s after its mark: kept, not shown
        Assert.Equal(scores, gc.scores);
        gc.SetPause();                              // the interstitial was shown: "pause" waits
        Assert.True(ads.IsInterstitialReady());
    }

    [Fact]
    public void FailedLoadsRetryThreeTimes()
    {
        LoadWithKeys(fill: false);
        Host.Step(10);
        Assert.Equal(4, Fyber.Requests);            // the interstitial's request and three retries
        Load();                                     // "game" again: the same controller answers
        AdsManager.Instance.ShowRewardedVideo();
        Host.Step(10);
        // The count is not reset by the second Load: 8 is the interstitial's 4 from above plus the
        // video's request and three retries.
        Assert.Equal(8, Fyber.Requests);            // the video's request and three retries
        Assert.False(ads.IsInterstitialReady() || ads.IsRewardedVideoReady());
    }

    [Fact]
    public void RewardedVideoPaysOnlyAFinishedView()
    {
        GameController gc = LoadWithKeys();
        Host.Step();
        int scores = gc.scores;
        AdsManager.Instance.ShowRewardedVideo();
        Host.Step(3);
        // A finished view pays 100, and a new video is loaded straight away.
        Assert.Equal(scores + 100, gc.scores);
        Assert.True(ads.IsRewardedVideoReady());
        // The next view ends as aborted. Scores stay at scores + 100, yet the video is still ready
        // again.
        Fyber.EndMessage = "CLOSE_ABORTED";
        AdsManager.Instance.ShowRewardedVideo();
        Host.Step(3);
        Assert.Equal(scores + 100, gc.scores);
        Assert.True(ads.IsRewardedVideoReady());
    }

    [Fact]
    public void RewardsAddTheReward1Amount()
    {
        GameController gc = Load();
        int scores = gc.scores;
        gc.GetReward();
        gc.GetRewardNM();
        gc.GetRewardRest();
        // GetReward, GetRewardNM and GetRewardRest add 100 each: 3 × 100 = 300.
        Assert.Equal(scores + 300, gc.scores);
        Assert.True(Logged("Analytics: Earned Reward FreeMoney Shop") && Logged("Analytics: Earn Gold Ressurection"));
    }

    [Fact]
    public void PeriodicAdComesAfter180SecondsWithoutAnAttack()
    {
        GameController gc = Load();
        GameObject.Find("SpawnPoint").SetActive(false);   // no bot attacks meanwhile
        // The count is read before the run, so only ads shown during this run are compared.
        int shown = CUqenVz94334153FpaK7405rCioNsULanBYS.Instance.Shown;
        Host.RunFor(175);
        // Worked timing: the attack at 175 s pushes the ad to 185 s. At 183 s nothing has been
        // shown yet, and by 186 s exactly one ad has come.
        gc.playerData.ApplyDamage(-1);              // an attack: the ad waits 10 s more
        Host.RunFor(8);
        Assert.Equal(shown, CUqenVz94334153FpaK7405rCioNsULanBYS.Instance.Shown);
        Host.RunFor(3);
        Assert.Equal(shown + 1, CUqenVz94334153FpaK7405rCioNsULanBYS.Instance.Shown);
    }

    [Fact]
    public void AnalyticsEventsAreLogged()
    {
        GameController gc = Load();
        Assert.True(Logged("Analytics: begin Timed-Event Level 1"));
        gc.LootTheItem(ItemType.Meat);
        // Clicking the meat in the backpack uses it, which logs the Use Item event.
        InventoryBackpack.Instance.itemsDictionary[ItemType.Meat].ItemClick();
        Assert.True(Logged("Analytics: Use Item = Meat"));
        // The player stands in the chest's trigger before LootTheItem() and the ShopPack click.
        // The assertion checks only the "Analytics: Loot Item = " prefix, so any item name passes.
        Host.EnterTrigger(gc.playerController.gameObject, GameObject.Find("Chest").GetComponent<Collider>());
        gc.LootTheItem();
        ShopPack.Instance.itemsDictionary.Values.First().ItemClick();
        Assert.True(Logged("Analytics: Loot Item = "));
        gc.playerController.Death();
        Assert.True(Logged("Analytics: Death"));
    }

    [Fact]
    public void CuebiqRegistersItsStartOnlyWithItsKey()
    {
        Load();
        // Without the key, Load registers no listener. With it, a second Load does.
        Assert.False(EventManager.HasListener("StartAgeDependentPlugins"));
        Environment.SetEnvironmentVariable(CuebiqKey, "test");
        Load();
        Assert.True(EventManager.HasListener("StartAgeDependentPlugins"));
    }

    [Fact]
    public void WithoutKeysNoAdStartsAndNothingFails()
    {
        GameController gc = Load();
        gc.SetPause();
        AdsManager.Instance.ShowRewardedVideo();
        Host.Step(5);
        // Zero requests even after a pause, a video call and five frames: with no keys, no request
        // is ever made.
        Assert.Equal(0, Fyber.Requests);
        Assert.False(AdsManager.adController.IsInterstitialReady());
    }
}
