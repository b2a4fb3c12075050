// The level scenes: a temple level (InGameSceneManager, worlds 1..7) or a hunt (ChalengeLevelManager,
// world 0), each with the runner on a floor between two walls and the totem parts in a row.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenery
{
    static void Level(int world, int level)
    {
        // Played straight from this scene, as the editor can, God points at it.
        if (Time.frameCount == 1)
        {
            God._god.currentWorld = world;
            if (world == 0) God._god.huntLevel = level + 1; else God._god.currentLevel = level;
        }
        GameObject touchCanvas = Obj("TouchCanvas");
        Make<ToucInput>("ToucInput", touchCanvas);
        GameObject touchStart = LabelObj("TapToStart", "[TAP_TO_START]", null).gameObject;
        GameObject cenario = Obj("Cenario");
        Solid("Floor", new Vector3(0, -0.25f), new Vector2(8, 0.5f), "Ground", cenario);
        Solid("WallLeft", new Vector3(-3.2f, 1.5f), new Vector2(0.4f, 3.5f), "Wall", cenario);
        Solid("WallRight", new Vector3(3.2f, 1.5f), new Vector2(0.4f, 3.5f), "Wall", cenario);
        // The runner starts left and runs right past the later parts (still off) to the first,
        // turns at the right wall and takes the others on the way back.
        float[] parts = world == 0 ? new[] { 1.5f } : new[] { 1.5f, -1f, -2f };
        for (int i = 0; i < parts.Length; i++) LevelPart(i, parts[i], cenario);
        LevelRunner();
        if (world == 0) Hunt(touchCanvas, touchStart, cenario);
        else Temple(touchCanvas, touchStart, cenario, parts.Length);
    }

    static void Temple(GameObject touchCanvas, GameObject touchStart, GameObject cenario, int parts)
    {
        GameObject ui = Obj("Canvas");
        GameObject title = Obj("LevelText", ui);
        Animator fade = title.AddComponent<Animator>();
        fade.defaultState = "LevelText";
        fade.events.Add(new AnimationEvent { state = "LevelText", time = 2, functionName = "SetActiveFalse" });
        LevelPut<LevelText>(title, t => t.sideLevelText = TextObj("sideLevelText", ui));
        GameObject pause = Obj("PauseScreen", ui);
        LabelObj("PauseTitle", "[PAUSE]", pause);
        Add<PauseScreen>(pause);
        Make<SkipLevelButton>("SkipLevelButton", ui);
        LevelComplete complete = Make<LevelComplete>("LevelComplete", ui, false);

        GameObject timeAtack = Obj("FinishTimeAtack", ui, false);
        FinishTimeAtack finish = LevelPut<FinishTimeAtack>(timeAtack, f =>
        {
            f.trofeu = Obj("trofeu", timeAtack);
            f.trofeu.AddComponent<MeshRenderer>();
            f.corestrofeus = new[] { new Color(1, 0.8f, 0.2f), new Color(0.75f, 0.75f, 0.8f), new Color(0.8f, 0.5f, 0.2f) };
            f._backcolors = new[] { Color.gray, Color.white };
            f.llamaBox = Box(ui).gameObject;
            f.chestTime = Chests(ui).gameObject;
        }, ("_materials", 4), ("trofeus", 3), ("_backTrof", 3), ("_rewards", 3), ("rewardGroup", 3), ("trofyTimes", 3), ("prizeNumber", 3), ("prizeIcon", 3));
        finish.videoBt.SetActive(true);
        // The tiers' prizes as the screen prints them: bronze 40 coins, silver 60, gold a key.
        string[] prizes = { "40", "60", "1" };
        for (int i = 0; i < prizes.Length; i++) finish.prizeNumber[i].text = prizes[i];

        LevelPut<InGameSceneManager>(Obj("InGameSceneManager"), m =>
        {
            m.touchCanvas = touchCanvas;
            m.touchStart = touchStart;
            m.cenario = cenario;
            m.levelCompleteCanvas = complete.gameObject;
            m.finishTimeAtackCanvas = timeAtack;
        }, ("objectiveOrder", parts));
    }

    static void Hunt(GameObject touchCanvas, GameObject touchStart, GameObject cenario)
    {
        GameObject ui = Obj("Canvas");
        GameObject ribbon = Obj("huntRibbon", ui);
        GameObject done = Obj("challengeLevelScreen", ui, false);
        GameObject die = Obj("dieScreen", ui, false);
        // The prize chest is the llama canvas that CompletScreen opens after the hunt's ribbon.
        GameObject chest = Obj("OpenChest", ui, false);
        OpenChest prize = LevelPut<OpenChest>(chest, o =>
        {
            o.llama = LevelLlama(chest);
            o.bau = Obj("bau", chest);
            o.endScreen = Obj("HuntEndScreen", ui, false);
            o.textShine = TextObj("textShine", chest);
            o.textShine.gameObject.SetActive(false);
        });
        GameObject warning = Obj("LlamaWarningHunt", ui);
        warning.AddComponent<Animator>().events.Add(new AnimationEvent { state = "LlamaWarningExit", time = 0.3f, functionName = "SetActiveFalse" });
        LevelPut<LlamaWarningHunt>(warning, w =>
        {
            w.llama = prize.llama;
            w.bau = prize.bau;
        });
        LevelPut<ChalengeLevelManager>(Obj("ChalengeLevelManager"), m =>
        {
            m.touchCanvas = touchCanvas;
            m.touchStart = touchStart;
            m.cenario = cenario;
            m.huntRibbon = ribbon;
            m.huntRibbonText = TextObj("huntRibbonText", ribbon);
            m.challengeLevelScreen = done;
            m.huntRibbonCompleteText = TextObj("huntRibbonCompleteText", done);
            m.dieScreen = die;
            m.huntRibbonFailedText = TextObj("huntRibbonFailedText", die);
            m.llamaCanvas = chest;
            m.screenLight = Obj("screenLight", ui, false).AddComponent<Animator>();
        });
    }

    static void LevelRunner()
    {
        GameObject g = Obj("Character", new Vector3(-2.5f, 0.15f));
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        // The checkers sit under the model, so its turn about Y carries them to the other side.
        GameObject model = Obj("_model", g);
        LevelPut<Character>(g, c =>
        {
            c._model = model.transform;
            c.wallChecker = Obj("wallChecker", new Vector3(0.14f, 0.05f), model).transform;
            c.lowWallChecker = Obj("lowWallChecker", new Vector3(0.14f, -0.1f), model).transform;
            c.groundCheck = Obj("groundCheck", new Vector3(0, -0.15f), model).transform;
            c.balloon = Obj("balloon", model);
            c.maxVel = 2;
            c.minVelY = -4;
            c.jumpHeight = 5;
            c.flyVelFactor = 1;
            c.flyYVel = -0.6f;
            c.whatIsGround = LayerMask.GetMask("Ground");
            c.whatIsWall = LayerMask.GetMask("Wall");
            c._direction = 1;
            c._normalizedHorizontalSpeed = 1;
        }, ("llamaParts", 2));
    }

    /// <summary>
    /// A totem part: only the first one's trigger is on until the part before it is taken.
    /// </summary>
    static void LevelPart(int id, float x, GameObject parent)
    {
        GameObject g = Obj("Objective" + id, new Vector3(x, 0.3f), parent);
        g.AddComponent<Animator>();
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.4f, 0.6f);
        box.isTrigger = true;
        box.enabled = id == 0;
        GameObject model = Obj("model", g);
        model.AddComponent<MeshRenderer>();
        LevelPut<Objective>(g, o =>
        {
            o.id = id;
            o._collider = box;
            o.model = model.AddComponent<Rigidbody>();
        });
    }

    static GameObject LevelLlama(GameObject parent)
    {
        GameObject g = Obj("llama", parent, false);
        Add<LlamaReward>(g, ("llamaParts", 2));
        return g;
    }

    /// <summary>
    /// Adds a script with its references set first, then fills the rest with placeholders (so a
    /// collider field set here gets no stray placeholder box).
    /// </summary>
    public static T LevelPut<T>(GameObject g, Action<T> set, params (string field, int length)[] lengths) where T : MonoBehaviour
    {
        T c = g.AddComponent<T>();
        set(c);
        Blank(c, g, lengths);
        return c;
    }
}
