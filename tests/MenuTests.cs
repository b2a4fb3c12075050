/*
 * Plays the menu through the test harness: each test boots or reloads scenes with Game, sends
 * scripted clicks, drags, key presses and waits, then checks on-screen text, active objects and
 * God's saved counters. ToMenu is the usual start, and tests that edit God's data afterwards
 * reload "Inicial" so the menu screens read the new values. Trophies puts three trophies on the
 * first levels in world order, which drives the unlock thresholds checked in the later tests.
 * Waits are in seconds of game time, and most tests end with NoErrors so no error was logged along
 * the way.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's jobs played through the example: boot, the main screen, the carousel, the paid world,
/// level select, chests, the llama box, the daily reward, skins, settings, languages and warnings.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Boots to the menu; with an arrangement of God's data the menu is loaded again to show it.
    /// </summary>
    static void ToMenu(Action<God> arrange = null)
    {
        // Every test starts from a freshly booted menu, so no state is carried over from an
        // earlier test.
        Game.ToMenu();
        if (arrange == null) return;
        // The arrangement runs on the live God after boot, and the menu is then loaded again
        // because its screens read those values only when the scene loads; the 0.1 s wait lets the
        // reloaded scene start before the test reads it.
        arrange(Game.God);
        Game.Run("load Inicial", "wait 0.1");
    }

    /// <summary>
    /// Gives three trophies to the first levels counted across worlds in order, so Trophies(15) can
    /// cover more than one world; calling it again with a larger count leaves the earlier levels as
    /// they were.
    /// </summary>
    static void Trophies(int levels)
    {
        foreach (God.LevelsData l in Game.God._wordsData.SelectMany(w => w.levelsData).Take(levels)) l.currentTrofy = 3;
    }

    [Fact]
    public void BootShowsSplashThenLoadingThenMenu()
    {
        Game.Boot();
        Assert.Equal("Logo", Game.Scene);
        // The logo holds for 6.3 s before Loading, and Loading hands over to the menu within 2
        // more seconds.
        Game.Wait(6.3f);
        Assert.Equal("Loading", Game.Scene);
        Game.Wait(2);
        Assert.Equal("Inicial", Game.Scene);
        Game.NoErrors();
    }

    [Fact]
    public void MainMenuShowsCountersMusicVoiceAndLabels()
    {
        ToMenu(g => { g.totalCoins = 250; g.totalMedals = 2; g.totalDiamonds = 7; });
        Assert.Equal("250", Game.Text("coins"));
        Assert.Equal("2", Game.Text("badges"));
        Assert.Equal("7", Game.Text("diamonds"));
        // The key group must be visible on the main screen along with the three counters.
        Assert.True(Game.Get<InitialSceneManager>("InitialSceneManager").keyGroup.activeSelf);
        Assert.Equal("Settings", Game.Text("SettingsLabel"));
        Assert.Equal("Menu", SoundManager._soundManager.currentMusicPlaying);
        // The llama voice starts after a short delay, so it is checked only once 0.6 s have
        // passed.
        Game.Wait(0.6f);
        Assert.Contains(SoundManager._soundManager._audiosSources, s => s.isPlaying && s.clip.name.StartsWith("llamaEnterGameVoices"));
        // On first boot no daily reward pops up; DailyRewardClaimedOnReturn shows that it appears
        // only after coming back through Loading.
        Assert.False(Game.Active("DailyReward"));
        Game.NoErrors();
    }

    [Fact]
    public void CarouselDragsBetweenWorlds()
    {
        ToMenu();
        Assert.Equal("Jungle Temple", Game.Text("woldName"));
        Assert.Equal("0%", Game.Get<WorldCanvas>("World1").percentCompleted.text);
        // Each 200 px of drag moves one world: −200 goes from Jungle to Desert, world 2, and +400
        // then moves two places back to Endless Run, which sits before world 1.
        Game.Run("drag -200", "wait 1");
        Assert.Equal("Desert Temple", Game.Text("woldName"));
        Assert.Equal(2, Game.God.currentWorld);
        // World 2 costs three trophied levels and none are earned yet, hence "0/3".
        Assert.Equal("0/3", Game.Get<WorldCanvas>("World2").unlockCost.text);
        Game.Run("drag 400", "wait 1");
        Assert.Equal("Endless Run", Game.Text("woldName"));
        Assert.Equal("0/15", Game.Text("trofyCount"));
        Game.NoErrors();
    }

    [Fact]
    public void PaidWorldStoreAnswersUnpaidAndBlockLifts()
    {
        ToMenu();
        // −1200 is six steps of 200 from world 1, which lands on the paid world, index 7 in
        // _wordsData.
        Game.Run("drag -1200", "wait 1", "click PayedWorld SelectThisWorld");
        Assert.Equal("Golden Temple", Game.Text("woldName"));
        Assert.Contains("Purchase of 'world_7': payment declined", Game.Log);
        // A declined payment must lift the buy block again so the player can keep using the menu.
        Assert.False(Game.Get<PayedWorld>("PayedWorld").buyBlock.activeSelf);
        Assert.False(Game.God._wordsData[7].unlocked);
        Game.Run("click PayedWorld Restore");
        // A failed restore must leave the paid world locked as well.
        Assert.Contains("RestorePurchases FAIL", Game.Log);
        Assert.False(Game.God._wordsData[7].unlocked);
        Game.NoErrors();
    }

    [Fact]
    public void LevelSelectShowsLevelsGoesBackAndPlays()
    {
        ToMenu();
        Game.Run("click World1 SelectThisWorld", "wait 1");
        LevelButton first = Game.Get<LevelButton>("LevelButton0"), second = Game.Get<LevelButton>("LevelButton1");
        Assert.Equal("Level 1-1", first.woldName.text);
        // Only the first level starts unlocked, so the second shows its chain and does not take
        // clicks.
        Assert.False(first.chain.activeSelf);
        Assert.True(second.chain.activeSelf);
        Assert.False(second.GetComponent<Button>().interactable);
        Assert.Equal("0% completed", Game.Text("percentCompleted"));
        Assert.False(Game.Active("SelectWorldScreen"));
        // Escape from level select returns to the world carousel and closes level select.
        Game.Run("key Escape", "wait 0.1");
        Assert.True(Game.Active("SelectWorldScreen"));
        Assert.False(Game.Active("SelectLevelScreen"));
        Game.Run("click World1 SelectThisWorld", "wait 1", "click LevelButton0 PlayThisLevel");
        Assert.Equal("Loading", Game.Scene);
        // Playing a level goes through the Loading scene, with the level's scene name stored in
        // God for Loading to open.
        Assert.Equal("W1_L1", Game.God.levelToBeLoaded);
        Game.NoErrors();
    }

    [Fact]
    public void ChestOpensWithVideoKey()
    {
        ToMenu();
        // The false argument opens the chest screen from the menu; the same call with true later
        // returns to the main screen.
        Game.Run("click InitialSceneManager OpenChestScreen false", "click TreasureTimeScreen OpenScreen");
        Assert.False(Game.Active("MainScreen"));
        Game.Run("click TreasureTimeScreen ShowRewardedVideo", "wait 0.5");
        // One watched video grants one key, since the player starts with none.
        Assert.Equal("1", Game.Text("currentKeys"));
        Game.Run("click TreasureTimeScreen OpenChest 0", "wait 2");
        // The first chest gives a key back, so after it the badge counter shows 1 again.
        Assert.Equal("New key!", Game.Text("itemDescript"));
        Game.Run("click TreasureTimeScreen CloseScreen", "click InitialSceneManager OpenChestScreen true");
        Assert.True(Game.Active("MainScreen"));
        Assert.Equal("1", Game.Text("badges"));
        Game.NoErrors();
    }

    [Fact]
    public void LlamaBoxSellsALockedLlamaAtARisingPrice()
    {
        ToMenu(g => g.totalCoins = 1200);
        Game.Find("LlamaBox").SetActive(true);
        Game.Wait(0.1f);
        // With 1200 coins the first llama costs 500 and leaves 700; the price then goes up by 50
        // to 550.
        Assert.Equal("500", Game.Text("llamaCostText"));
        int locked = Game.God._llamaCollorsData.Count(l => !l.unlocked);
        // The purchase unlocks exactly one locked llama, whose name ends in "Llama".
        Game.Run("click LlamaBox BuyLlama", "wait 2");
        Assert.Equal("700", Game.Text("totalCoinsText"));
        Assert.Equal(locked - 1, Game.God._llamaCollorsData.Count(l => !l.unlocked));
        Assert.EndsWith("Llama", Game.Text("llamaNameText"));
        Game.Run("click LlamaBox Back");
        Game.Find("LlamaBox").SetActive(true);
        Assert.Equal("550", Game.Text("llamaCostText"));
        // One coin short of 550: the purchase must leave both the coins and the locked count as
        // they were.
        Game.God.totalCoins = 549;
        Game.Run("click LlamaBox BuyLlama", "wait 2");
        Assert.Equal(549, Game.God.totalCoins);
        Assert.Equal(locked - 1, Game.God._llamaCollorsData.Count(l => !l.unlocked));
        Game.NoErrors();
    }

    [Fact]
    public void DailyRewardClaimedOnReturn()
    {
        ToMenu();
        // Coming back through Loading is what brings up the daily reward offer.
        Game.Run("load Loading", "wait 2");
        Assert.True(Game.Active("DailyReward"));
        // The fifth day slot is labelled "Day 5 +" because the reward stays at day five from then
        // on.
        Assert.Equal("Day 5 +", Game.Text("dayText4"));
        Game.Run("click DailyReward GetDaily");
        Assert.False(Game.Active("DailyReward"));
        // Day one pays 100 coins from a start of zero and moves the counter on to day 2.
        Assert.Equal("100", Game.Text("coins"));
        Assert.Equal(2, Game.God.dailyRewardTimes);
        // A second return in the same session must not offer the reward again.
        Game.Run("load Loading", "wait 2");
        Assert.False(Game.Active("DailyReward"));
        Game.NoErrors();
    }

    [Fact]
    public void SkinsAndBalloonsBrowseSelectAndBuyUnpaid()
    {
        // Llama 0 is unlocked by default; unlocking llama 2 makes the count read 2/35.
        ToMenu(g => g._llamaCollorsData[2].unlocked = true);
        Game.Run("click SelectLlamaScreen OpenScreen", "wait 0.1");
        Assert.Equal("Classic Llama", Game.Text("llamaName"));
        Assert.Equal("2/35\nLlamas", Game.Text("unlockedLLamas"));
        // AddButton moves to the next llama, index 1, which is paid; its purchase is declined and
        // it stays locked.
        Game.Run("click SelectLlamaScreen AddButton", "click SelectLlamaScreen BuyChar");
        Assert.Equal("Adventure Llama", Game.Text("llamaName"));
        Assert.Contains("Purchase of 'adventure_llama': payment declined", Game.Log);
        Assert.False(Game.Get<SelectLlamaScreen>("SelectLlamaScreen").buyBlock.activeSelf);
        Assert.False(Game.God._llamaCollorsData[1].unlocked);
        // A second AddButton reaches llama 2, which was unlocked in the arrangement, so SelectChar
        // can equip it.
        Game.Run("click SelectLlamaScreen AddButton", "click SelectLlamaScreen SelectChar");
        Assert.Equal(2, Game.God.currentLlama);
        Game.Run("click SelectLlamaScreen ChangeBalloonScreen");
        // The balloon screen starts on its first entry, which is no balloon.
        Assert.Equal("No Balloon", Game.Text("llamaName"));
        Game.Run("click SelectLlamaScreen CloseScreen");
        Assert.True(Game.Active("SelectWorldScreen"));
        // Closing the screen returns to the carousel with the llama canvas showing the hat.
        Assert.True(Game.Get<LlamaCanvas>("LlamaCanvas").hat.gameObject.activeSelf);
        Game.NoErrors();
    }

    [Fact]
    public void SettingsSoundLanguageRestoreProfileAndStoreFromWarning()
    {
        ToMenu();
        Game.Run("click Settings OpenScreen");
        Assert.False(Game.Active("MainScreen"));
        Assert.True(Game.Active("RestoreLabel"));
        // The sound switch toggles the listener volume between 0 and 0.7.
        Game.Run("click Settings SoundSwitch");
        Assert.Equal(0, AudioListener.volume);
        Game.Run("click Settings SoundSwitch");
        Assert.Equal(0.7f, AudioListener.volume);
        Game.Run("click Settings RestorePuchase");
        Assert.Contains("RestorePurchases FAIL", Game.Log);
        // A failed restore must also lift the settings buy block.
        Assert.False(Game.Get<Settings>("Settings").buyBlock.activeSelf);
        // The profile button opens a store page, and Escape then returns from settings to the main
        // screen.
        Game.Run("click Settings QuametraGamesProfile", "key Escape", "wait 0.1");
        Assert.Contains("OpenURL: market://details?id=com.example.mombocombo3D", Game.Log);
        Assert.True(Game.Active("MainScreen"));
        Game.Run("click LlamaWarning NoCoinsLlama");
        // The out-of-coins warning asks a yes/no question, and choosing yes opens settings in
        // place of the carousel.
        Assert.True(Game.Active("YesLabel") && Game.Active("NoLabel"));
        Game.Run("click LlamaWarning YesStore");
        Assert.True(Game.Active("Settings"));
        Assert.False(Game.Active("SelectWorldScreen"));
        Game.NoErrors();
    }

    [Fact]
    public void LabelsFollowTheChosenLanguage()
    {
        ToMenu();
        // Language index 1 is Portuguese; ProgressIsFoundAsLeftAfterARestart reads its code as
        // "pt".
        Game.Run("click Settings OpenScreen", "click Settings SetLanguage 1");
        Assert.Equal("Som", Game.Text("SoundLabel"));
        Game.Run("key Escape", "wait 0.1");
        Assert.Equal("Opções", Game.Text("SettingsLabel"));
        // The chosen language must survive a trip through Loading, including the world canvas
        // names.
        Game.Run("load Loading", "wait 2");
        Assert.Equal("Opções", Game.Text("SettingsLabel"));
        Assert.Equal("Templo 1", Game.Get<WorldCanvas>("World1").templeName.text);
        Game.NoErrors();
    }

    [Fact]
    public void LocalizeReplacesEveryTagFromTheLastAndStopsAtAnUnknownOne()
    {
        ToMenu();
        // Every copy of a known tag is replaced, so both [DAY] tags become "Day".
        Assert.Equal("Temple 2 - Day, Day", LocalizationManager.Localize("[TEMPLE] 2 - [DAY], [DAY]"));
        // The tags are worked from the last one back: [DAY] is replaced, the unknown [MISSING]
        // stops the pass, and [TEMPLE] before it stays untouched.
        Assert.Equal("[TEMPLE] [MISSING] Day", LocalizationManager.Localize("[TEMPLE] [MISSING] [DAY]"));
    }

    [Fact]
    public void LanguageFilesReadCrLineEndsAndEscapesAndSkipLinesWithoutATag()
    {
        // The text uses CRLF line ends, an escaped \n inside a value, a blank line, a line with an
        // empty tag and a line without "=".
        Language l = new Language { StringFile = new TextAsset("A=one\r\nB=two\\nlines\r\n\r\n=none\r\nC\r\n") };
        Assert.Equal("one", l.GetString("A"));
        Assert.Equal("two\nlines", l.GetString("B"));
        // "C" has no "=" and is not stored, so looking it up gives an empty string, as
        // SaveLanguage below confirms by returning only A and B.
        Assert.Equal(string.Empty, l.GetString("C"));
        Assert.Equal(new[] { "A=one", "B=two\nlines" }, l.SaveLanguage());
    }

    [Fact]
    public void WarningsRateUsRemembersAndOthersCancel()
    {
        ToMenu();
        Assert.False(Game.Active("LlamaWarning"));
        // After 55 s of play, reloading the menu brings up the rate-us question.
        Game.Wait(55);
        Game.Run("load Inicial");
        Assert.Equal("Enjoying the game?\nRate us!", Game.Text("questionText"));
        Game.Run("click LlamaWarning YesRate");
        // Once the player answers yes, the prompt does not come back even with rateUsTimer reset
        // to 0.
        Assert.Contains("OpenURL: market://details?id=com.example.adventurellama", Game.Log);
        Game.God.rateUsTimer = 0;
        Game.Run("load Inicial");
        Assert.False(Game.Active("LlamaWarning"));
        Game.Run("click LlamaWarning RemoveAdsMessage");
        // The remove-ads message has only an OK button, with no yes/no choice.
        Assert.True(Game.Get<LlamaWarning>("LlamaWarning").okBt.activeSelf);
        Assert.False(Game.Get<LlamaWarning>("LlamaWarning").yesBt.activeSelf);
        Game.Run("click LlamaWarning NoMedal");
        Assert.Equal("You have no keys.\nVisit the store?", Game.Text("questionText"));
        // Escape closes the warning within 0.4 s and must not quit the game.
        Game.Run("key Escape", "wait 0.4");
        Assert.False(Game.Active("LlamaWarning"));
        Assert.False(UnityEngine.Host.quit);
        Game.NoErrors();
    }

    [Fact]
    public void EndlessOpensAtExactlyFifteenTrophiedLevels()
    {
        // Fourteen trophied levels show "14/15" with Endless still closed.
        ToMenu(g => Trophies(14));
        Assert.Equal("14/15", Game.Text("trofyCount"));
        Assert.False(Game.Get<EndlessFrame>("EndlessFrame").play.activeSelf);
        Trophies(15);
        Game.Run("load Inicial");
        // At exactly fifteen the counter group hides and Endless shows Play with a best score of
        // 0.
        Assert.False(Game.Active("trofyGroup"));
        Assert.True(Game.Get<EndlessFrame>("EndlessFrame").play.activeSelf);
        Assert.Equal("Best\n0", Game.Text("highscore"));
    }

    [Fact]
    public void WorldUnlocksAtItsTrophyCost()
    {
        ToMenu(g => Trophies(2));
        // World 2 unlocks once three levels have trophies; World 3 then needs six.
        Assert.Equal("2/3", Game.Get<WorldCanvas>("World2").unlockCost.text);
        Assert.False(Game.God._wordsData[2].unlocked);
        Trophies(3);
        Game.Run("load Inicial");
        Assert.True(Game.God._wordsData[2].unlocked);
        Assert.True(Game.Get<WorldCanvas>("World2").statsGroup.activeSelf);
        Assert.Equal("3/6", Game.Get<WorldCanvas>("World3").unlockCost.text);
    }

    [Fact]
    public void LevelSelectShowsTrophyTiersPercentAndTotalTime()
    {
        // All levels of world 1 are unlocked with one trophy and a best time of 15.5 s, and the
        // second level gets two trophies.
        ToMenu(g => { foreach (God.LevelsData l in g._wordsData[1].levelsData) { l.unlocked = true; l.bestTime = 15.5f; l.currentTrofy = 1; } g._wordsData[1].levelsData[1].currentTrofy = 2; });
        Game.Run("click World1 SelectThisWorld", "wait 1");
        Assert.Equal("91% completed", Game.Text("percentCompleted"));
        // The total is the sum of the best times: four levels × 15.5 s = 62 s, shown as 01:02:00.
        Assert.Equal("01:02:00", Game.Text("totalTimeTxt"));
        Image[] trofy = Game.Get<LevelButton>("LevelButton1").trofy;
        Color[] colors = Game.Get<LevelButton>("LevelButton1")._trofyColors;
        // A level with two trophies shows its three trophy images in palette entries 0, 2 and 3.
        Assert.Equal(new[] { colors[0], colors[2], colors[3] }, trofy.Select(t => t.color));
        // World 2, opened by those trophies: its first level is playable and it has no total yet.
        Game.Run("key Escape", "drag -200", "wait 1", "click World2 SelectThisWorld", "wait 1");
        // World 2 has no best times yet, so its total stays empty and only its first level is
        // playable.
        Assert.Equal("", Game.Text("totalTimeTxt"));
        Assert.True(Game.Get<Button>("LevelButton0").interactable);
        Assert.False(Game.Get<Button>("LevelButton1").interactable);
    }

    [Fact]
    public void ChestRewardsAreFixedForTheFirstThreeAndNeedAKey()
    {
        // Three keys open the first three chests, whose contents are fixed: a key back, 400 coins
        // and the sandwich balloon, leaving one key.
        ToMenu(g => g.totalMedals = 3);
        Game.Run("click TreasureTimeScreen OpenScreen");
        for (int i = 0; i < 3; i++) Game.Run("click TreasureTimeScreen OpenChest " + i, "wait 2");
        Assert.Equal(1, Game.God.totalMedals);
        Assert.Equal(400, Game.God.totalCoins);
        Assert.True(Game.God._balloons[1].unlocked);
        Assert.Equal("Sandwich Balloon", Game.Text("itemDescript"));
        Game.God.totalMedals = 0;
        // Without a key, opening a chest does nothing, so the count stays at 3.
        Game.Run("click TreasureTimeScreen CloseScreen", "click TreasureTimeScreen OpenScreen", "click TreasureTimeScreen OpenChest 0", "wait 2");
        Assert.Equal(3, Game.God.openedChests);
        Game.NoErrors();
    }

    [Fact]
    public void DailyRewardPaysEachDayAndStaysAtFive()
    {
        ToMenu();
        // Day-by-day payouts: coins for days 1–3, keys for days 4–5; the day counter goes up by
        // one and stays at 5.
        int[] coins = { 100, 150, 200, 0, 0 }, keys = { 0, 0, 0, 1, 2 };
        for (int day = 1; day <= 5; day++)
        {
            Game.God.dailyRewardTimes = day;
            int c = Game.God.totalCoins, k = Game.God.totalMedals;
            Game.Find("DailyReward").SetActive(true);
            Game.Run("click DailyReward GetDaily");
            Assert.Equal(c + coins[day - 1], Game.God.totalCoins);
            Assert.Equal(k + keys[day - 1], Game.God.totalMedals);
            Assert.Equal(Math.Min(day + 1, 5), Game.God.dailyRewardTimes);
        }
        // Doubling day one's 100 coins adds 200, so the 450 from the loop becomes 650, and the
        // video placement is logged.
        Game.God.dailyRewardTimes = 1;
        Game.Find("DailyReward").SetActive(true);
        Game.Run("click DailyReward GetDouble", "wait 0.5");
        Assert.Equal(650, Game.God.totalCoins);
        Assert.Contains("placement=2x_Daily", Game.Log);
        Game.NoErrors();
    }
}
