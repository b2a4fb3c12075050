// The menu scene "Inicial": the top bar, the world carousel (endless frame, six temples, the paid
// world), the level select, settings, skins and balloons, chests, the llama box, the daily reward,
// the shared warning and the menu llama, with the fixed labels localized.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenery
{
    /// <summary>
    /// Gold, silver and bronze with the same values the temple finish screen gives its trophies; in
    /// the two-color arrays below, gold is paired with white.
    /// </summary>
    static readonly Color menuGold = new Color(1f, 0.8f, 0.2f), menuSilver = new Color(0.75f, 0.75f, 0.8f), menuBronze = new Color(0.8f, 0.5f, 0.2f);

    /// <summary>
    /// Builds the menu under one canvas. Later parts take references to screens made earlier:
    /// settings, skins and the level select point back to the main screen and the carousel. So
    /// Settings and the skins screen must exist before the warning and the manager that use them.
    /// </summary>
    static void Menu()
    {
        GameObject canvas = Obj("Canvas");
        GameObject main = Obj("MainScreen", canvas);
        GameObject carousel = Obj("SelectWorldScreen", canvas);
        LabelObj("SettingsLabel", "[SETTINGS]", main);
        LabelObj("StoreLabel", "[STORE]", main);
        LabelObj("LlamasLabel", "[LLAMA]", main);
        LlamaCanvas llama = Make<LlamaCanvas>("LlamaCanvas", canvas, true, ("llamaParts", 2));

        Settings settings = Make<Settings>("Settings", canvas, false);
        settings.worldCanvas = carousel;
        settings.mainGroup = main;
        LabelObj("SoundLabel", "[SOUND]", settings.gameObject);
        LabelObj("LanguageLabel", "[LANGUAGE]", settings.gameObject);
        LabelObj("RestoreLabel", "[RESTORE]", settings.buttonRestore);
        settings.buttonRestore.SetActive(true);

        SelectLlamaScreen skins = Make<SelectLlamaScreen>("SelectLlamaScreen", canvas, false, ("balloonScreenIcon", 2), ("llamaScreenIcon", 2));
        skins.llama = llama.gameObject;
        skins.levelGroup = carousel;
        skins.mainScreen = main;
        // The balloon row is hidden at build, leaving the llama row as the one shown.
        skins.balloonGroup.gameObject.SetActive(false);
        skins.llamas = new GameObject[God._god._llamaCollorsData.Length];
        for (int i = 0; i < skins.llamas.Length; i++)
        {
            // Skins are laid in a row 1.865 units apart by index, so Llama3 sits at x 5.595, and
            // the index doubles as the skin's id; one is made per entry of God's color data.
            skins.llamas[i] = Obj("Llama" + i, new Vector3(1.865f * i, 0, 0), skins.llamaGroup.gameObject);
            Add<Animator>(skins.llamas[i]);
            Add<LlamaSkin>(skins.llamas[i], ("llamaParts", 2)).id = i;
        }
        skins.balloons = new GameObject[God._god._balloons.Length];
        for (int i = 0; i < skins.balloons.Length; i++)
        {
            // Balloons follow the same layout and ids, one per entry of God's balloon list.
            skins.balloons[i] = Obj("Balloon" + i, new Vector3(1.865f * i, 0, 0), skins.balloonGroup.gameObject);
            Add<Animator>(skins.balloons[i]);
            Add<BalloonItem>(skins.balloons[i]).id = i;
        }
        LabelObj("SelectLabel", "[SELECT]", skins.selectButton);
        LabelObj("BuyLabel", "[BUY]", skins.buyButton);

        Chests(canvas);
        Box(canvas);

        DailyReward daily = Make<DailyReward>("DailyReward", canvas, false, ("dayBack", 5), ("backSprite", 2), ("dayText", 5));
        daily.backColors = new[] { menuGold, Color.white };

        // Before the manager, whose Start may open the rate-us warning once the warning's Start has hidden it.
        LlamaWarning warning = Make<LlamaWarning>("LlamaWarning", canvas);
        Add<Animator>(warning.gameObject).events.Add(new AnimationEvent { state = "LlamaWarningExit", time = 0.3f, functionName = "SetActiveFalse" });
        warning.storeGroup = settings.gameObject;
        warning.cusomizeLlama = skins.gameObject;
        LabelObj("YesLabel", "[YES]", warning.yesBt);
        LabelObj("NoLabel", "[NO]", warning.noBt);
        LabelObj("OkLabel", "[OK]", warning.okBt);
        // As the scene holds them: Yes and No shown, OK hidden until a warning asks for it.
        warning.yesBt.SetActive(true);
        warning.noBt.SetActive(true);

        // Before the worlds: they read the trophy count its Start makes.
        InitialSceneManager manager = Make<InitialSceneManager>("InitialSceneManager", canvas);
        manager.dailyRewardScreen = daily.gameObject;
        manager.disableOnChestOpen = new[] { main, carousel };
        // The reward's coins stay on the canvas once the daily screen closes.
        daily.particles2D.transform.SetParent(canvas.transform, false);
        CoinsFx(daily.particles2D, manager.coins);

        // Places sit 2.99 units apart in worldGroup, which slides from 0 to -7 * 2.99.
        SelectWorldScreen worlds = Add<SelectWorldScreen>(carousel, ("squares", 8));
        // -20.93 is -7 * 2.99, the slide at which the paid world, placed at 7 * 2.99, reaches the
        // group's origin.
        worlds.minValue = -20.93f;
        worlds.maxValue = 0;
        // Index 0 is the endless frame, 1 to 6 the temples and 7 the paid world, matching the
        // eight squares given above.
        worlds._worlds = new GameObject[8];
        GameObject group = worlds.worldGroup.gameObject;

        GameObject frame = worlds._worlds[0] = Obj("EndlessFrame", group);
        EndlessFrame endless = frame.AddComponent<EndlessFrame>();
        endless.trofyGroup = Obj("trofyGroup", frame, false);
        endless.trofyCount = TextObj("trofyCount", endless.trofyGroup);
        endless.highscore = TextObj("highscore", frame);
        // The highscore text and the trophy group both start hidden.
        endless.highscore.gameObject.SetActive(false);
        Blank(endless, frame, new[] { ("backgroundSprite", 2) });
        LabelObj("PlayLabel", "[PLAY]", endless.play);

        for (int i = 1; i < 8; i++)
        {
            GameObject w = worlds._worlds[i] = Obj(i < 7 ? "World" + i : "PayedWorld", new Vector3(2.99f * i, 0, 0), group);
            // PayedWorld is held as a WorldCanvas, so the shared fields below are set the same way
            // for it; the type test then adds its own id and price.
            WorldCanvas world = i < 7 ? w.AddComponent<WorldCanvas>() : w.AddComponent<PayedWorld>();
            world.worldId = i;
            world.gray = Color.gray;
            world.trofyColors = new[] { Color.white, menuGold };
            // The unlock group starts shown only for the paid world, and every stats group starts
            // hidden; for example, i = 3 gives World3 at x 8.97 with both groups off.
            world.unlockGroup = Obj("unlockGroup", w, i == 7);
            world.statsGroup = Obj("statsGroup", w, false);
            world.unlockCost = TextObj("unlockCost", world.unlockGroup);
            world.percentCompleted = TextObj("percentCompleted", world.statsGroup);
            world.llamasTxt = TextObj("llamasTxt", world.statsGroup);
            world.templeName = LabelObj("templeName", "[TEMPLE] " + i, w);
            if (world is PayedWorld paid)
            {
                paid.payedWorldId = 1;
                paid.worldPrice = TextObj("worldPrice", world.unlockGroup);
            }
            Blank(world, w, new[] { ("frameSprites", 2) });
        }

        SelectLevelScreen levels = Make<SelectLevelScreen>("SelectLevelScreen", canvas);
        levels.trofyColors = new[] { Color.white, menuGold };
        levels.worldCanvas = carousel;
        levels.mainScreenBts = main;
        Add<LabelLocalization>(levels.tittle.gameObject).text = "[TEMPLE]";
        levels._buttons = new LevelButton[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject b = Obj("LevelButton" + i, levels.gameObject);
            // A Button sits on each level button, so the click command checks that it is
            // interactable and active before calling the LevelButton method.
            Add<Button>(b);
            levels._buttons[i] = Add<LevelButton>(b, ("trofy", 3));
            levels._buttons[i].id = i;
            // Trophy colors by index: gray first, then gold, silver and bronze.
            levels._buttons[i]._trofyColors = new[] { Color.gray, menuGold, menuSilver, menuBronze };
        }
        LabelObj("BackLabel", "[BACK]", levels.gameObject);
    }
}
