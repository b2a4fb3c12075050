/*
 * Plays the temple levels, time attack and the hunt levels through Game commands, checking the
 * llama's path, the screens shown and the save data in God. Start and TimeAttack boot W1_L1 on a
 * fresh save, so coin, medal and death counts begin at zero each time. TimeAttack also presets the
 * level's tier and best time, and it overwrites the finish time before the results read it. Save
 * data is indexed as _wordsData[world].levelsData[level - 1], so level 1-1 is
 * _wordsData[1].levelsData[0] and level 1-2 is levelsData[1].
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static Character Llama { get { return Character._character; } }

    /// <summary>
    /// Boots a temple level and taps to start; the run ends at the portal about 6.6 s later.
    /// </summary>
    static void Start()
    {
        Game.Boot("W1_L1");
        Game.Run("wait 1", "tap ToucInput");
    }

    [Fact]
    public void RunJumpsGlidesTurnsTakesThePartsAndEntersThePortal()
    {
        Start();
        Assert.False(Game.Active("TapToStart"));
        // A tap 0.2 s after the start jumps, and the held press glides. After 0.8 s the llama is
        // above y 1 and falls at exactly 0.6.
        Game.Run("wait 0.2", "tap ToucInput", "press ToucInput", "wait 0.8");
        Assert.True(Llama.transform.position.y > 1);
        Assert.Equal(-0.6f, Llama._rigidbody.velocity.y, 3);
        Game.Run("release ToucInput", "wait 1.2");
        Assert.False(Game.Active("Objective0"));
        Assert.Equal(1, Llama._direction);
        Game.Run("wait 0.7");
        // The turn comes between 2.2 and 2.9 s after the start tap. The direction flips from 1 to
        // -1 once the llama is past x 2.2.
        Assert.Equal(-1, Llama._direction);
        Assert.True(Llama.transform.position.x > 2.2f);
        Game.Run("wait 3.9");
        Assert.False(Game.Active("Objective2"));
        Assert.True(Game.Active("LevelComplete"));
        // Entering the portal parks the llama at y 100, and the run's time lands between 4.5 and
        // 5.5 s.
        Assert.Equal(100, Llama.transform.position.y);
        Assert.InRange(InGameSceneManager._inGameSceneManager.finishTime, 4.5f, 5.5f);
        Assert.True(Game.God._wordsData[1].levelsData[1].unlocked);
        Game.NoErrors();
    }

    [Fact]
    public void PartsAreTakenOnlyInOrder()
    {
        Start();
        Game.Run("wait 1.2");
        Assert.True(Llama.transform.position.x > -0.5f);
        Assert.True(Game.Active("Objective1") && Game.Active("Objective2"));
        // At 1.2 s the llama has passed x -0.5, but part 1 still has its collider off, so it
        // cannot be taken before part 0.
        Assert.False(Game.Get<BoxCollider2D>("Objective1").enabled);
        Game.Run("wait 1");
        Assert.False(Game.Active("Objective0"));
        // Taking part 0 enables part 1 only, with its pop animation, while part 2 stays off.
        Assert.True(Game.Get<BoxCollider2D>("Objective1").enabled);
        Assert.False(Game.Get<BoxCollider2D>("Objective2").enabled);
        Assert.Equal("PopTotemPart", Game.Get<Animator>("Objective1").currentState);
    }

    [Fact]
    public void DeathRestartsThenPauseResumesRetriesAndGoesHome()
    {
        Start();
        Assert.Equal("Level 1-1", Game.Text("levelTxt"));
        // Restart kills the llama on the spot, putting blood at its position and hiding the touch
        // controls.
        Game.Run("wait 0.5", "click ToucInput Restart");
        Assert.True(Game.Active("blood"));
        Assert.False(Game.Active("TouchCanvas"));
        Assert.Equal(Llama.transform.position, Game.Find("blood").transform.position);
        // 1.2 s later the death is counted and the level is back at tap to start, with the level
        // name moved to the side text.
        Game.Run("wait 1.2");
        Assert.Equal(1, Game.God.deaths);
        Assert.True(Game.Active("TapToStart"));
        Assert.False(Game.Active("LevelText"));
        Assert.Equal("Level 1-1", Game.Text("sideLevelText"));
        Game.Run("tap ToucInput", "key Escape", "wait 0.5");
        Assert.True(Game.Active("PauseScreen"));
        float x = Llama.transform.position.x;
        Game.Run("wait 0.5");
        // While paused the llama stays put and the walk sound is stopped. After Escape resumes the
        // game, it covers more than 0.5 units in 0.5 s.
        Assert.Equal(x, Llama.transform.position.x);
        Assert.False(SoundManager._soundManager.walkSource.isPlaying);
        Game.Run("key Escape", "wait 0.5");
        Assert.False(Game.Active("PauseScreen"));
        Assert.True(Llama.transform.position.x > x + 0.5f);
        Game.Run("key Escape");
        Assert.True(Game.Active("PauseScreen"));
        Game.Run("click PauseScreen Retry");
        // Retry from the pause screen sets the time scale back to 1 before the Loading scene.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Loading", Game.Scene);
        Game.Run("wait 1.5");
        Assert.Equal("W1_L1", Game.Scene);
        // The death count survives a retry of the same level.
        Assert.Equal(1, Game.God.deaths);
        Game.Run("click PauseScreen PauseGame", "click PauseScreen HomeScren", "wait 1.5");
        Assert.Equal("Inicial", Game.Scene);
    }

    [Fact]
    public void LevelCompleteVideoPaysAndNextLevelLoads()
    {
        Start();
        Game.Run("wait 7");
        Assert.Equal("Temple 1 - 1", Game.Text("ribonText"));
        Game.Run("click LevelComplete ShowRewardedVideo", "wait 3");
        // The video pays 100 coins on a fresh save, and the coins counter shows them.
        Assert.Equal(100, Game.God.totalCoins);
        Assert.Equal("100", Game.Text("coins"));
        Game.Run("click LevelComplete NextScene", "wait 1.5");
        Assert.Equal("W1_L2", Game.Scene);
        Assert.Equal("Level 1-2", Game.Text("levelTxt"));
        Game.NoErrors();
    }

    [Fact]
    public void TimeAttackRanksTimePaysEachTierOnceAndTheVideoAgain()
    {
        Start();
        Game.Run("wait 7", "click LevelComplete TimeAtackMode", "wait 1.5", "tap ToucInput", "wait 10");
        Assert.True(Game.Active("FinishTimeAtack"));
        // Times print as minutes, seconds and hundredths, so 4.96 s shows as 00:04:96.
        Assert.Equal("00:04:96", Game.Text("currentTime"));
        Assert.Equal("00:04:96", Game.Text("bestTime"));
        Assert.Equal(new[] { "Reached!", "Reached!", "Reached!" }, Enumerable.Range(0, 3).Select(i => Game.Text("trofyTimes" + i)));
        // Tier 1 is the best tier. Reaching it on a fresh save pays 100 coins and 1 medal, and the
        // video pays them a second time.
        Assert.Equal(1, Game.God._wordsData[1].levelsData[0].currentTrofy);
        Assert.Equal((100, 1), (Game.God.totalCoins, Game.God.totalMedals));
        Assert.True(Game.Get<FinishTimeAtack>("FinishTimeAtack").videoBt.activeSelf);
        Game.Run("click FinishTimeAtack ShowRewardedVideo", "wait 1");
        Assert.Equal((200, 2), (Game.God.totalCoins, Game.God.totalMedals));
        Assert.Equal("500", Game.Text("boxCost"));
        Game.Run("click FinishTimeAtack Retry", "wait 1", "tap ToucInput", "wait 10");
        // A second run at the same time finds tier 1 already taken. Its row reads Collected and
        // nothing more is paid.
        Assert.Equal("Collected", Game.Text("trofyTimes2"));
        Assert.Equal((200, 2), (Game.God.totalCoins, Game.God.totalMedals));
        Game.NoErrors();
    }

    /// <summary>
    /// Runs in time attack with the clock set to a given finish time as the portal closes.
    /// </summary>
    static void TimeAttack(float time, int trophy = 4)
    {
        Game.Boot("W1_L1");
        // This flag is set after Boot, because Boot clears every static, so it carries into this
        // run.
        InGameSceneManager.timeAtack = true;
        // The default of 4 ranks below tier 3. When a tier is already held, a best time of 1 s is
        // stored with it.
        Game.God._wordsData[1].levelsData[0].currentTrofy = trophy;
        Game.God._wordsData[1].levelsData[0].bestTime = trophy < 4 ? 1 : 0;
        Game.Run("wait 1", "tap ToucInput", "wait 5.5");
        // Overwrites the clock after 5.5 s, as the portal closes, so the results rank the given
        // time rather than the real one of about 5 s.
        InGameSceneManager._inGameSceneManager.finishTime = time;
        Game.Run("wait 4.5");
    }

    [Fact]
    public void GoldAndSilverLimitsAreStrict()
    {
        TimeAttack(13);
        // 13 s is not below the tier 1 limit, so it gets tier 2. From no tier, a run pays 40 coins
        // for tier 3, 100 for tier 2, and 100 coins plus a medal for tier 1.
        Assert.Equal(2, Game.God._wordsData[1].levelsData[0].currentTrofy);
        Assert.Equal((100, 0), (Game.God.totalCoins, Game.God.totalMedals));
        // Row 2 belongs to tier 1, and while unreached it shows that tier's 13 s limit.
        Assert.Equal("00:13:00", Game.Text("trofyTimes2"));
        TimeAttack(19);
        Assert.Equal(3, Game.God._wordsData[1].levelsData[0].currentTrofy);
        Assert.Equal(40, Game.God.totalCoins);
        TimeAttack(12.99f);
        Assert.Equal(1, Game.God._wordsData[1].levelsData[0].currentTrofy);
    }

    [Fact]
    public void ATierReachedBeforePaysNothingAndASlowerTimeKeepsTheRecord()
    {
        TimeAttack(5, 2);
        // Holding tier 2 with a 1 s record, a 5 s run leaves both as they were and pays nothing.
        Assert.Equal(2, Game.God._wordsData[1].levelsData[0].currentTrofy);
        Assert.Equal(1, Game.God._wordsData[1].levelsData[0].bestTime);
        Assert.Equal("00:01:00", Game.Text("bestTime"));
        Assert.Equal((0, 0), (Game.God.totalCoins, Game.God.totalMedals));
    }

    [Fact]
    public void SkipButtonAfterThreeDeathsUnlocksAndLoadsTheNextLevel()
    {
        Start();
        Game.Run("click ToucInput Restart", "wait 1.2", "tap ToucInput", "click ToucInput Restart", "wait 1.2");
        // Two deaths are not enough, while the third shows the skip button.
        Assert.False(Game.Active("SkipLevelButton"));
        Game.Run("tap ToucInput", "click ToucInput Restart", "wait 1.2");
        Assert.True(Game.Active("SkipLevelButton"));
        Game.Run("click SkipLevelButton SkipLevel", "wait 1.5");
        Assert.True(Game.God._wordsData[1].levelsData[1].unlocked);
        Assert.Equal("W1_L2", Game.Scene);
        // Skipping unlocks 1-2, loads it and resets the death count to 0.
        Assert.Equal(0, Game.God.deaths);
        Game.NoErrors();
    }

    [Fact]
    public void TwoTurnsWithinATenthOfASecondKill()
    {
        Start();
        Game.Run("wait 0.5");
        float x = Llama.transform.position.x;
        Host.Build(() =>
        {
            // Two walls 0.54 apart straddle the llama, with their inner faces 0.22 from its x, so
            // it meets both within 0.1 s.
            Scenery.Solid("CrusherRight", new Vector3(x + 0.27f, 0.5f), new Vector2(0.1f, 1), "Wall");
            Scenery.Solid("CrusherLeft", new Vector3(x - 0.27f, 0.5f), new Vector2(0.1f, 1), "Wall");
        });
        Game.Run("wait 0.1");
        Assert.True(Llama.finished);
        Game.Run("wait 1");
        Assert.Equal(1, Game.God.deaths);
    }

    [Fact]
    public void HuntRibbonDieScreenRetryCompleteNextAndNoKeyPopup()
    {
        Game.Boot("Hunt_1");
        Game.Run("wait 1");
        Assert.Equal("Hunt 1", Game.Text("huntRibbonText"));
        // The key warning is not shown on the first hunt.
        Assert.False(Game.Active("LlamaWarningHunt"));
        Game.Run("tap ToucInput", "wait 0.5", "click ToucInput Restart", "wait 1");
        Assert.False(Game.Active("huntRibbon"));
        Assert.True(Game.Active("dieScreen"));
        Game.Run("click ChalengeLevelManager Retry", "wait 0.5", "tap ToucInput", "wait 3");
        Assert.Equal("Hunt_1", Game.Scene);
        Assert.True(Game.Active("challengeLevelScreen"));
        // Completing Hunt_1 raises huntLevel to 2.
        Assert.Equal(2, Game.God.huntLevel);
        Game.Run("click ChalengeLevelManager NextScene", "wait 0.5");
        Assert.Equal("Hunt_2", Game.Scene);
        Assert.Equal("Hunt 2", Game.Text("huntRibbonText"));
        Game.Run("click LlamaWarningHunt NoMedal");
        // With no keys, NoMedal asks about the store. YesStore flags the store to open and returns
        // to Inicial.
        Assert.StartsWith("You have no keys.", Game.Text("questionText"));
        Game.Run("click LlamaWarningHunt YesStore");
        Assert.True(Game.God.openStore);
        Game.Run("wait 1.5");
        Assert.Equal("Inicial", Game.Scene);
    }

    [Fact]
    public void EscapeInAHuntDoesNothingAndNextAfterTheLastHuntGoesHome()
    {
        Game.Boot("Hunt_3");
        Game.Run("wait 1", "tap ToucInput", "key Escape", "wait 6", "click ChalengeLevelManager NextScene");
        // Escape does not pause a hunt, so the run completes within 6 s. Next after Hunt_3 heads
        // home through Loading.
        Assert.Equal("Loading", Game.Scene);
        Assert.Equal("Inicial", Game.God.levelToBeLoaded);
        Game.NoErrors();
    }

    [Fact]
    public void PrizeChestGivesALockedLlamaElseThreeHundredCoins()
    {
        Game.Boot("Hunt_1");
        Game.Run("wait 1", "tap ToucInput", "wait 6");
        // Single fails unless the first chest unlocked exactly one llama besides the classic one.
        God.LlamaCollorsData won = Game.God._llamaCollorsData.Single(l => l.unlocked && l.name != "CLASSIC_LLAMA");
        Assert.Equal(LocalizationManager.Localize("[" + won.name + "]"), Game.Text("textShine"));
        Game.Run("click OpenChest Back");
        Assert.True(Game.Active("HuntEndScreen"));
        // With every llama already unlocked, the next chest pays 300 coins instead.
        foreach (God.LlamaCollorsData l in Game.God._llamaCollorsData) l.unlocked = true;
        Game.Run("click ChalengeLevelManager NextScene", "wait 0.5", "tap ToucInput", "wait 6");
        Assert.Equal(300, Game.God.totalCoins);
        Assert.True(Game.Active("prizeCoins"));
        Game.NoErrors();
    }
}
