/*
 * Drives endless mode through the Game helpers and checks what the player sees: the distance and
 * coin counters, the track laid ahead, the revive offer and its price, the results screen, world
 * changes and a few effects. Each test boots a fresh scene and then advances it with Play, which
 * steps in 0.02 s slices and taps just before each hazard, or with Die, which never taps. M and
 * Runner read the live static singletons, so they only hold after Boot has built the scene. Every
 * test ends with Game.NoErrors, which fails if the host recorded any error.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    static EndlessSceneManager M { get { return EndlessSceneManager._endlessSceneManager; } }
    static CharacterEndless Runner { get { return CharacterEndless._character; } }

    /// <summary>
    /// Plays until the condition holds: a player who jumps each hazard just before it, or one who
    /// does not (and so dies at the next hazard).
    /// </summary>
    static void Play(Func<bool> until, bool jump = true, float max = 120)
    {
        // t grows by 0.02 on every pass, whether that pass tapped or waited, so the default max of
        // 120 caps the loop at 6000 passes.
        for (float t = 0; !until() && t < max; t += 0.02f)
        {
            float x = Runner._transform.position.x;
            // Taps only when some hazard lies between 0.45 and 0.75 units ahead. With the runner
            // at x 10, a hazard at 10.6 triggers a jump, but one at 10.3 or 10.9 does not. Hazards
            // behind the runner give negative gaps and never count.
            if (jump && !Runner.finished && UnityEngine.Object.FindObjectsOfType<BaseEnemy>().Any(h => h.transform.position.x - x > 0.45f && h.transform.position.x - x < 0.75f))
                Game.Run("tap EndlessTouchInput");
            else
                Game.Wait(0.02f);
        }
        // Fails the test when max ran out before the condition held, so a caller never goes on
        // with a run that missed its goal.
        Assert.True(until());
    }

    static void Die() { Play(() => Runner.finished, false); }

    [Fact]
    public void RunBuildsTrackScoresCollectsAndSpeedsUp()
    {
        Game.Boot("Endless");
        Game.Wait(1);
        // With no tap yet, the runner is still in the Stoped state after a full second.
        Assert.Equal(CharacterEndless.State.Stoped, Runner._state);
        Play(() => M.currentletter > 0);
        Play(() => M.points >= 120);
        Assert.Equal(M.points + " M", Game.Text("pointsText"));
        // Ties the shown distance to the runner's x. At 120 points, x must fall between 60 and
        // 75.4.
        Assert.InRange(Runner._transform.position.x, M.points * 0.5f, M.points * 0.62f + 1);
        Assert.True(M.coinsCollected > 10);
        Assert.Equal(M.coinsCollected.ToString(), Game.Text("coinsText"));
        // The track is laid ahead of the runner: the newest block is more than 5 units in front of
        // it.
        Assert.True(M.blocksInScene.Last().transform.position.x > Runner._transform.position.x + 5);
        Assert.True(Runner.maxVel > 3.2f && Runner.jumpHeight > 6 && Runner._rigidbody.gravityScale > 2);
        Assert.False(Runner.finished);
        Game.NoErrors();
    }

    [Fact]
    public void DeathPast100OffersReviveByVideoOnlyOnce()
    {
        Game.Boot("Endless");
        // A revive is offered only for deaths past 100 points, so the run first gets there.
        Play(() => M.points > 100);
        Die();
        Assert.True(Game.Active("continueGroup") && Game.Active("blood") && !Game.Active("touchCanvas"));
        // The price is 30 coins plus a tenth of the points, using integer division, so dying at
        // 105 points asks for 40.
        Assert.Equal((30 + M.points / 10).ToString(), Game.Text("coinsRevive"));
        Game.Run("click EndlessSceneManager RewardVideo");
        Game.Wait(0.5f);
        Assert.Contains("placement=Video_Revive", Game.Log);
        Assert.False(Runner.finished || Game.Active("continueGroup"));
        // The revive puts the runner back near the start, below x 2, with the touch controls shown
        // again.
        Assert.True(Game.Active("touchCanvas") && Runner._transform.position.x < 2);
        int points = M.points;
        Play(() => M.points > points + 20);
        Die();
        // The offer is used up, so a second death past 100 points goes straight to the results.
        Assert.False(Game.Active("continueGroup"));
        Assert.True(Game.Active("EndlessFinishScreen"));
        Game.NoErrors();

        // A video that never rewards revives nothing: the countdown runs out to the results.
        Game.Boot("Endless");
        Play(() => M.points > 100);
        Die();
        // Sets the ad's private loaded flag to false through reflection, so the next video gives
        // no reward.
        typeof(GoogleMobileAds.Api.Ad).GetField("loaded", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GoogleMobileAds.Api.RewardBasedVideoAd.Instance, false);
        Game.Run("click EndlessSceneManager RewardVideo", "wait 3");
        Assert.True(Runner.finished && Game.Active("EndlessFinishScreen"));
        Game.NoErrors();
    }

    [Fact]
    public void ResultsShowTheRunThenRetry()
    {
        Game.Boot("Endless");
        Die();
        // Dying at the first hazard leaves the run at or below 100 points, which is the case with
        // no revive offer.
        Assert.True(M.points <= 100);
        Assert.False(Game.Active("continueGroup"));
        Assert.True(Game.Active("EndlessFinishScreen"));
        Game.Wait(2);
        Assert.Equal(M.points + " M", Game.Text("metersText"));
        Assert.Equal(M.coinsCollected.ToString(), Game.Text("coinsErnedText"));
        Assert.Equal(M.coinsCollected.ToString(), Game.Text("totalCoinsText"));
        // On a fresh save any run is a new best, so the stored best equals this run and newBest
        // shows.
        Assert.Equal(M.points, Game.God.bestScoreEndless);
        Assert.True(Game.Active("newBest") && Game.Active("btRetry") && Game.Active("doubleCoinsBt") && Game.Active("boxCostGroup"));
        Assert.Equal("500", Game.Text("boxCost"));
        Assert.Equal(0, Game.God.totalMedals);
        Game.Run("click EndlessFinishScreen ShowRewardedVideo");
        Game.Wait(0.5f);
        // The video doubles the run's coins: a run of 15 coins takes the balance from 15 to 30.
        Assert.Equal(2 * M.coinsCollected, Game.God.totalCoins);
        Assert.Equal(Game.God.totalCoins.ToString(), Game.Text("totalCoinsText"));
        Game.Run("click EndlessFinishScreen Retry");
        // Retry passes through the Loading scene first and reaches Endless within two seconds,
        // with points back at 0.
        Assert.Equal("Loading", Game.Scene);
        Game.Wait(2);
        Assert.Equal("Endless", Game.Scene);
        Assert.Equal(0, M.points);
        Game.NoErrors();
    }

    [Fact]
    public void KeyAndCoinsFlyToTheirCountersBackgroundScrollsSpiritRisesCameraShakes()
    {
        Game.Boot("W1_L1");
        Game.Run("wait 1");
        Assert.InRange(Game.Get<CrazyFx>("Background")._mat.mainTextureOffset.x, 0.01f, 0.99f);
        // The tap starts the level, seven seconds reach the level complete screen, and its video
        // pays coins that fly to the counter.
        Game.Run("tap ToucInput", "wait 7", "click LevelComplete ShowRewardedVideo", "wait 0.1");
        GameObject coin = Game.Find("CoinEarned0");
        Vector3 counter = Game.Get<LevelComplete>("LevelComplete").coins.transform.position;
        // Just after the reward, the first coin is still more than 1.2 units from the counter.
        // Three seconds later it has arrived and been hidden.
        Assert.True(Vector3.Distance(coin.transform.position, counter) > 1.2f);
        Game.Wait(3);
        Assert.False(coin.activeSelf);
        Assert.InRange(Vector3.Distance(coin.transform.position, counter), 0, 1.2f);
        Game.Run("click TreasureTimeScreen OpenScreen", "wait 0.1");
        GameObject key = Game.Find("keyFx");
        Assert.False(key.activeSelf);
        Game.Run("click TreasureTimeScreen ShowRewardedVideo", "wait 0.32");
        Assert.True(key.activeSelf);
        Assert.True(key.transform.position.y < -2);
        Game.Wait(1.4f);
        Assert.False(key.activeSelf);
        Game.NoErrors();

        Game.Boot("Endless");
        Vector3 cam = M._camTransform.position;
        // Records the camera on each pass while the runner lives, so cam ends as the last position
        // before death.
        Play(() => { if (!Runner.finished) cam = M._camTransform.position; return Runner.finished; }, false);
        // Right after death the camera shakes, sitting between 0.0001 and 0.05 units from that
        // position.
        Assert.InRange(Vector3.Distance(cam, M._camTransform.position), 0.0001f, 0.05f);
        GameObject spirit = Game.Find("LlamaSpirit(Clone)");
        float y = spirit.transform.position.y;
        Game.Wait(1);
        Assert.Equal(cam, M._camTransform.position);
        // The spirit spawned at death rises between 1.1 and 1.3 units in that second and is gone
        // 1.6 s later.
        Assert.InRange(spirit.transform.position.y - y, 1.1f, 1.3f);
        Game.Wait(1.6f);
        Assert.True(spirit == null);
        Game.NoErrors();
    }

    [Fact]
    public void RevivePriceShownIsChargedAndAnEqualBalanceIsAccepted()
    {
        Game.Boot("Endless");
        Play(() => M.points > 100);
        Die();
        int price = int.Parse(Game.Text("coinsRevive"));
        Assert.Equal(30 + M.points / 10, price);
        Assert.Equal("0", Game.Text("medalContinue"));
        // One coin short: UseMedal leaves the offer open.
        Game.God.totalCoins = price - 1;
        Game.Run("click EndlessSceneManager UseMedal");
        Assert.True(Game.Active("continueGroup"));
        // An equal balance is enough. The price is taken down to 0 and the run goes on without the
        // results screen.
        Game.God.totalCoins = price;
        Game.Run("click EndlessSceneManager UseMedal");
        Game.Wait(3);
        Assert.Equal(0, Game.God.totalCoins);
        Assert.False(Runner.finished || Game.Active("EndlessFinishScreen"));
        Game.NoErrors();
    }

    [Fact]
    public void CoinsCreditedOnceWhenResultsReopen()
    {
        Game.Boot("Endless");
        Die();
        Game.Wait(2);
        int coins = M.coinsCollected;
        Assert.True(coins > 0);
        Game.Run("click EndlessFinishScreen OpenChestTimeGroup");
        Assert.True(Game.Active("TreasureTimeScreen") && !Game.Active("EndlessFinishScreen"));
        Game.Run("click TreasureTimeScreen CloseScreen");
        // Reactivating the results screen by hand must not pay the run again, so the total stays
        // at the run's coins.
        Game.Find("EndlessFinishScreen").SetActive(true);
        Game.Wait(1);
        Assert.Equal(coins, Game.God.totalCoins);
        Assert.Equal(coins.ToString(), Game.Text("totalCoinsText"));
        Assert.True(Game.Active("btHome"));
        Game.Run("click EndlessFinishScreen HomeScreen");
        Assert.Equal("Loading", Game.Scene);
        // Home also goes through Loading, with Inicial queued as the scene to load.
        Assert.Equal("Inicial", Game.God.levelToBeLoaded);
        Game.NoErrors();
    }

    [Fact]
    public void AllFiveLettersGiveAKey()
    {
        Game.Boot("Endless");
        Play(() => M.currentletter == 5);
        Die();
        // These seven seconds cover the results screen and its letter animation before the key is
        // checked.
        Game.Wait(3);
        Assert.True(Game.Active("EndlessFinishScreen"));
        Game.Wait(4);
        EndlessFinishScreen fin = Game.Get<EndlessFinishScreen>("EndlessFinishScreen");
        Assert.All(fin.llamaLettersMeshRenderer, r => Assert.Same(fin.llamaLetterMaterial, r.material));
        Assert.Equal("LetterEndlessScreen", fin.llamaLettersGroup.GetComponent<Animator>().currentState);
        // All five letters give one key, counted in totalMedals.
        Assert.Equal(1, Game.God.totalMedals);
        Assert.Equal("1", Game.Text("totalMedalsText"));
        Game.NoErrors();
    }

    [Fact]
    public void WorldAdvancesPastItsDistanceWithItsTransitionBlock()
    {
        Game.Boot("Endless");
        // At 148 points the run is still in world 1. World 2 starts between 151 and 170 points,
        // and world 3 between 301 and 320.
        Play(() => M.points >= 148);
        Assert.Equal(1, M.currentWorldTiles);
        Play(() => M.currentWorldTiles == 2);
        Assert.InRange(M.points, 151, 170);
        Play(() => M.blocksInScene.Last().name.StartsWith("W2_"));
        // The first W2_ block spawned after the change is the world's transition block.
        Assert.Equal("W2_Transition(Clone)", M.blocksInScene.Last().name);
        Play(() => M.currentWorldTiles == 3);
        Assert.InRange(M.points, 301, 320);
        Play(() => M.points > 480);
        Assert.Equal(3, M.currentWorldTiles);
        // Past 480 points the run is still in world 3, and every block held belongs to it.
        Assert.True(M.blocksInScene.All(b => b.name.StartsWith("W3_")));
        Game.NoErrors();
    }
}
