/*
 * Checks the services that sit under every scene through the same Game harness: scene loading and
 * its save, music and the sound pool, purchases, ads, analytics, saving across a restart, and
 * local notifications. Purchases are declined unless UnityPurchasing.AllowNextPurchase lets the
 * next one through, and ads and analytics are checked by counting or searching lines in Game.Log.
 * PlayFirstLevel goes from the menu into level W1_L1 through Loading, which is also where progress
 * gets written.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The jobs that run under every scene: loading, sound, purchases, ads, analytics, saving and the
/// local notifications.
/// </summary>
public class ServiceTests
{
    /// <summary>
    /// Regex.Escape makes the text count as a literal, so characters such as "(" or "." in log
    /// lines match only themselves.
    /// </summary>
    static int Count(string what) { return Regex.Matches(Game.Log, Regex.Escape(what)).Count; }

    static void PlayFirstLevel()
    {
        // The final 0.1 s wait leaves the game in the Loading scene; callers wait about 1.3 s more
        // for the level itself.
        Game.Run("click World1 SelectThisWorld", "wait 1", "click LevelButton0 PlayThisLevel", "wait 0.1");
    }

    [Fact]
    public void LoadingWaitsSavesAndShowsAnInterstitialAtMostOncePerDelay()
    {
        Game.ToMenu();
        // Booting to the menu shows one interstitial.
        Assert.Equal(1, Count("Showing interstitial ad"));
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
        PlayFirstLevel();
        Assert.Equal("Loading", Game.Scene);
        // Loading holds for at least 0.9 s and opens the level by 1.3 s, saving progress on the
        // way, which here shows as the RemoveAds key.
        Game.Wait(0.9f);
        Assert.Equal("Loading", Game.Scene);
        Game.Wait(0.4f);
        Assert.Equal("W1_L1", Game.Scene);
        Assert.True(PlayerPrefs.HasKey("RemoveAds"));
        Assert.Equal(1, Count("Showing interstitial ad"));
        // With adsTimer set to the current time, the trip home shows a second interstitial.
        Game.God.adsTimer = Time.time;
        Game.Run("click PauseScreen HomeScren", "wait 1.3");
        Assert.Equal("Inicial", Game.Scene);
        Assert.Equal(2, Count("Showing interstitial ad"));
        Game.NoErrors();
    }

    [Fact]
    public void EachSceneHasItsMusicWithoutRestartsAndSoundsRotateThroughThePool()
    {
        Game.ToMenu();
        SoundManager sound = SoundManager._soundManager;
        Assert.Same(sound.menuMusic, sound.musicSouce.clip);
        // Clearing the clip shows that reloading the menu does not restart music that is already
        // marked as playing.
        sound.musicSouce.clip = null;
        Game.Run("load Inicial", "wait 0.1");
        Assert.Null(sound.musicSouce.clip);
        PlayFirstLevel();
        // During Loading no music is marked as playing, and the in-game track starts once the
        // level opens.
        Assert.Equal("None", sound.currentMusicPlaying);
        Game.Wait(1.3f);
        Assert.Same(sound.inGameMusic, sound.musicSouce.clip);
        Assert.True(sound.musicSouce.isPlaying);

        AudioSource[] pool = sound._audiosSources;
        foreach (AudioSource s in pool) s.Stop();
        // One call more than the pool holds, and every source ends up playing, so successive
        // sounds go to different sources rather than the same one.
        for (int i = 0; i < pool.Length + 1; i++) sound.PlayDefaultButton();
        Assert.All(pool, s => Assert.True(s.isPlaying));

        // A tap starts the walking sound and a second tap stops it; it comes back on its own after
        // a second, and Restart stops it again.
        Game.Run("tap ToucInput", "wait 0.3");
        Assert.True(sound.walkSource.isPlaying);
        Game.Run("tap ToucInput", "wait 0.1");
        Assert.False(sound.walkSource.isPlaying);
        Game.Run("wait 1");
        Assert.True(sound.walkSource.isPlaying);
        Game.Run("click ToucInput Restart", "wait 0.1");
        Assert.False(sound.walkSource.isPlaying);
        Game.NoErrors();
    }

    [Fact]
    public void PurchasesAreUnpaidUnlessLetThroughThenUnlockRemoveAdsAndSave()
    {
        Game.ToMenu();
        Game.Run("click SelectLlamaScreen OpenScreen", "click SelectLlamaScreen AddButton", "click SelectLlamaScreen BuyChar");
        Assert.Contains("payment declined", Game.Log);
        Assert.False(Game.God._llamaCollorsData[1].unlocked);
        Assert.False(Game.Get<SelectLlamaScreen>("SelectLlamaScreen").buyBlock.activeSelf);

        // AllowNextPurchase lets exactly one purchase through: it unlocks llama 1, equips it,
        // turns on removeAds and saves both flags.
        UnityPurchasing.AllowNextPurchase();
        Game.Run("click SelectLlamaScreen BuyChar");
        Assert.True(Game.God._llamaCollorsData[1].unlocked);
        Assert.Equal(1, Game.God.currentLlama);
        Assert.Equal(1, Game.God.removeAds);
        Assert.Equal(1, PlayerPrefs.GetInt("Llama1_unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));

        // The next attempt is declined again, so the log now holds two declines and no further
        // llama unlocks.
        Game.Run("click SelectLlamaScreen BuyChar");
        Assert.Equal(2, Count("payment declined"));
        Assert.False(Game.God._llamaCollorsData[2].unlocked);
        Game.NoErrors();
    }

    [Fact]
    public void BalloonsAreBoughtAsTheProductsAfterTheLlamas()
    {
        Game.ToMenu();
        // Balloon products come after the llama products, so the first paid balloon is declined as
        // a sandwich balloon purchase.
        Game.Run("click SelectLlamaScreen OpenScreen", "click SelectLlamaScreen ChangeBalloonScreen", "click SelectLlamaScreen AddButton", "click SelectLlamaScreen BuyChar");
        Assert.Contains("Purchase of 'sandwich_balloon': payment declined", Game.Log);
        UnityPurchasing.AllowNextPurchase();
        Game.Run("click SelectLlamaScreen BuyChar");
        Assert.True(Game.God._balloons[1].unlocked);
        Assert.Equal(1, Game.God.equipedBalloon);
        // Buying a balloon must not unlock any llama past the default one.
        Assert.DoesNotContain(Game.God._llamaCollorsData.Skip(1), l => l.unlocked);
        Assert.Equal(1, PlayerPrefs.GetInt("Balloon1_unlocked"));
        Game.NoErrors();
    }

    [Fact]
    public void PaidWorldOpensOnlyThroughAPurchase()
    {
        Game.ToMenu();
        God.WordsData paid = Game.God._wordsData[7];
        Game.Run("drag -1200", "wait 0.5", "click PayedWorld SelectThisWorld");
        Assert.False(paid.unlocked);
        UnityPurchasing.AllowNextPurchase();
        Game.Run("click PayedWorld SelectThisWorld");
        Assert.True(paid.unlocked);
        // Only an accepted purchase opens the paid world, and it is saved as W7_unlocked.
        Assert.Equal(1, PlayerPrefs.GetInt("W7_unlocked"));
        Game.NoErrors();
    }

    [Fact]
    public void InterstitialsSkipPayingPlayersAndAShownVideoRewardsAndReloads()
    {
        Game.ToMenu();
        AdsManager ads = AdsManager._adsManager;
        Assert.True(ads.VideoIsReady());
        // Showing a rewarded video marks the player for the reward and loads another, so a video
        // is ready again.
        ads.ShowRewardBasedVideo();
        Assert.True(ads.rewardPlayer);
        Assert.True(ads.VideoIsReady());

        // With removeAds set, a load shows no interstitial even though adsTimer is 0, so the count
        // stays at the one from boot.
        Game.God.removeAds = 1;
        Game.God.adsTimer = 0;
        Game.Run("load Loading", "wait 1.3");
        Assert.Equal(1, Count("Showing interstitial ad"));
        Game.NoErrors();
    }

    [Fact]
    public void VideoPlacementsAndLevelStatsAreSent()
    {
        Game.ToMenu();
        Game.Run("click TreasureTimeScreen OpenScreen", "click TreasureTimeScreen ShowRewardedVideo", "wait 0.5");
        Assert.Contains("Analytics Video: placement=Video_Key", Game.Log);
        // Level stats are sent only when the player leaves a level.
        Assert.DoesNotContain("Analytics LevelStats", Game.Log);
        PlayFirstLevel();
        Game.Wait(1.5f);
        Game.Run("click PauseScreen HomeScren", "wait 0.1");
        Assert.Contains("Analytics LevelStats: scene=W1_L1, deaths=0, timesPlayed=1", Game.Log);
        Game.NoErrors();
    }

    [Fact]
    public void ProgressIsFoundAsLeftAfterARestart()
    {
        Game.ToMenu();
        Game.God.totalCoins = 321;
        Game.God._llamaCollorsData[3].unlocked = true;
        Game.God._wordsData[1].levelsData[1].unlocked = true;
        Game.God._wordsData[1].levelsData[0].bestTime = 11.5f;
        // The sound switch and language change are made before playing, so the save during Loading
        // writes them too.
        Game.Run("click Settings OpenScreen", "click Settings SoundSwitch", "click Settings SetLanguage 1", "click Settings CloseScreen");
        PlayFirstLevel();
        Game.Wait(1.3f);

        // A restart boots straight into the menu, and everything set above must be read back,
        // while the paid world stays locked.
        Game.Boot("Inicial", restart: true);
        Game.Wait(0.1f);
        Assert.Equal("321", Game.Text("coins"));
        Assert.True(Game.God._llamaCollorsData[3].unlocked);
        Assert.True(Game.God._wordsData[1].levelsData[1].unlocked);
        Assert.Equal(11.5f, Game.God._wordsData[1].levelsData[0].bestTime);
        Assert.False(Game.God.soundEnable);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("pt", LocalizationManager._localizationManager.Current.Code);
        Assert.False(Game.God._wordsData[7].unlocked);
        Game.NoErrors();
    }

    [Fact]
    public void TheEditorNotificationBackendIsPermittedAndRegistersNothing()
    {
        // The editor backend reports notifications as permitted, and register, cancel and settings
        // calls must complete without throwing.
        UniLocalNotification.Initialize();
        Assert.True(UniLocalNotification.IsLocalNotificationPermitted());
        UniLocalNotification.Register(60, "message", "title");
        UniLocalNotification.CancelAll();
        UniLocalNotification.OpenAppSetting();
    }
}
