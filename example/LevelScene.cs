// The level scenes: a temple level (InGameSceneManager, worlds 1..7) or a hunt (ChalengeLevelManager,
// world 0), each with the runner on a floor between two walls, the totem parts in a row and a
// scrolling background; outside world 1 the temple levels hold the hazards and mechanics.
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
        CrazyFx background = Add<CrazyFx>(Obj("Background", new Vector3(0, 1.5f, 1), cenario));
        background.gameObject.AddComponent<MeshRenderer>().material = background._mat;
        LevelRunner();
        if (world > 1) LevelFeatures(God._god._wordsData[world].levelsData[level].levelName, cenario);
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
        CoinsFx(complete.coinsFX, complete.coins);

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
        CoinsFx(finish.coinsFx, finish.coins);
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
        GameObject g = Trigger("Objective" + id, new Vector3(x, 0.3f), new Vector2(0.4f, 0.6f), parent);
        g.AddComponent<Animator>();
        BoxCollider2D box = g.GetComponent<BoxCollider2D>();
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

    /// <summary>
    /// The hazards and mechanics a temple level outside world 1 holds, on the runner's way: it
    /// starts at x -2.5, runs right to the right wall and back (README lists which level holds what).
    /// </summary>
    static void LevelFeatures(string level, GameObject cenario)
    {
        switch (level)
        {
            case "W2_L1": LevelCannon(cenario); break;
            case "W2_L2": LevelLava(cenario); break;
            case "W2_L3": LevelWalker(cenario); break;
            case "W2_L4": LevelPatrol(cenario); break;
            case "W3_L1": LevelEletricSaw(cenario); break;
            case "W3_L2": LevelSaw(cenario); break;
            case "W3_L3": LevelLaser(cenario); break;
            case "W3_L4": LevelSkull(cenario); break;
            case "W4_L1": LevelWebJumperVent(cenario); break;
            case "W4_L2": LevelTeleporters(cenario); break;
            case "W4_L3": LevelDoors(cenario); break;
        }
    }

    /// <summary>
    /// A pooled shot: an inactive trigger that flies straight when kinematic, else falls.
    /// </summary>
    static Bullet LevelBullet(string name, GameObject parent, bool kinematic)
    {
        GameObject g = Trigger(name, Vector3.zero, new Vector2(0.2f, 0.2f), parent);
        g.SetActive(false);
        g.AddComponent<Rigidbody2D>().isKinematic = kinematic;
        return g.AddComponent<Bullet>();
    }

    static void LevelCannon(GameObject cenario)
    {
        // Ahead of the start and shooting right: the runner meets the shots head on after its turn.
        GameObject cannon = Obj("Cannon", new Vector3(-0.5f, 0.15f), cenario);
        cannon.AddComponent<Animator>();
        LevelPut<Cannon>(cannon, c =>
        {
            c._bullets = new[] { LevelBullet("Bullet0", cenario, true).gameObject, LevelBullet("Bullet1", cenario, true).gameObject };
            c.forceX = 3;
            c.startDelay = 0.5f;
            c.delay = 1.5f;
        });
    }

    static void LevelLava(GameObject cenario)
    {
        // A fountain: four shots thrown up in turn, so one is always low.
        LevelPut<Enemy_Lava>(Obj("Enemy_Lava", new Vector3(0.3f, 0), cenario), l =>
        {
            l._bullets = new Bullet[4];
            for (int i = 0; i < 4; i++) l._bullets[i] = LevelBullet("LavaBullet" + i, cenario, false);
            l.forceY = 3;
            l.delay = 0.25f;
        });
    }

    static void LevelWalker(GameObject cenario)
    {
        // The walker turns at low curbs that the runner climbs; the button slides the right curb
        // in until the walker is squeezed.
        Solid("Curb", new Vector3(0.4f, 0.05f), new Vector2(0.1f, 0.1f), "Wall", cenario);
        GameObject sliding = Solid("SlidingCurb", new Vector3(2.5f, 0.05f), new Vector2(0.6f, 0.1f), "Wall", cenario);
        WallBlockEngine engine = LevelPut<WallBlockEngine>(sliding, e =>
        {
            e._transform = sliding.transform;
            e.targets = new[] { Obj("SlidingCurbTarget", new Vector3(0.75f, 0.05f), cenario).transform };
            e.vel = 1;
            e.minDistToTarget = 0.01f;
        });
        LevelPut<WallButton>(Trigger("WallButton", new Vector3(-1.5f, 0.1f), new Vector2(0.2f, 0.2f), cenario), w => w._blocks = new[] { engine }, ("_models", 2));
        GameObject walker = Trigger("Enemy_AI", new Vector3(1.5f, 0.1f), new Vector2(0.2f, 0.2f), cenario);
        walker.AddComponent<Rigidbody2D>().isKinematic = true;
        GameObject model = Obj("_model", walker);
        LevelPut<Enemy_AI>(walker, e =>
        {
            e.vel = 0.8f;
            e.dir = -1;
            e._model = model.transform;
            // Facing left (dir -1) is the model unturned, with its checker low in front.
            e.checkCollision = Obj("checkCollision", new Vector3(-0.15f, -0.05f), model).transform;
            e.whatIsWall = LayerMask.GetMask("Wall");
        });
    }

    static void LevelPatrol(GameObject cenario)
    {
        GameObject patrol = Trigger("Enemy_Patrol", new Vector3(0, 0.1f), new Vector2(0.2f, 0.2f), cenario);
        patrol.AddComponent<BaseEnemy>();
        LevelPut<Enemy_Patrol>(patrol, p =>
        {
            p._transform = patrol.transform;
            p.targets = new[] { Obj("PatrolRight", new Vector3(0.8f, 0.1f), cenario).transform, Obj("PatrolLeft", new Vector3(0, 0.1f), cenario).transform };
            p.vel = 0.8f;
            p.minDistToTarget = 0.05f;
            p.dir = 1;
        });
    }

    static void LevelEletricSaw(GameObject cenario)
    {
        GameObject saw = Trigger("EletricSaw", new Vector3(-0.2f, 0.15f), new Vector2(0.3f, 0.3f), cenario);
        LevelPut<EletricSaw>(saw, s =>
        {
            s._transform = saw.transform;
            s.targets = new[] { Obj("SawLeft", new Vector3(-0.2f, 0.15f), cenario).transform, Obj("SawRight", new Vector3(0.8f, 0.15f), cenario).transform };
            s.vel = 1.5f;
            s.minDistToTarget = 0.05f;
            s.delay = 0.5f;
        });
    }

    static void LevelSaw(GameObject cenario)
    {
        GameObject saw = Trigger("Saw", new Vector3(0.3f, 0.15f), new Vector2(0.3f, 0.3f), cenario);
        saw.AddComponent<BaseEnemy>();
        Add<Saw>(saw);
    }

    static void LevelLaser(GameObject cenario)
    {
        // Low along the floor up to a curb that stops it: the runner jumps both.
        Solid("LaserBlocker", new Vector3(0.9f, 0.05f), new Vector2(0.1f, 0.1f), "Wall", cenario);
        GameObject laser = Trigger("Laser", new Vector3(0.1f, 0.05f), new Vector2(0, 0.1f), cenario);
        LevelPut<Lasers>(laser, l =>
        {
            l._collider2D = laser.GetComponent<BoxCollider2D>();
            l.collidersObjects = LayerMask.GetMask("Wall");
        });
    }

    static void LevelSkull(GameObject cenario)
    {
        // The skull arms the spikes on both sides of it; its clip shows the armed spikes.
        GameObject skull = Trigger("Skull", new Vector3(0.9f, 0.3f), new Vector2(0.2f, 0.6f), cenario);
        skull.AddComponent<MeshRenderer>();
        Animator clip = skull.AddComponent<Animator>();
        GameObject[] armed = new GameObject[2], unarmed = new GameObject[2];
        float[] at = { 1.9f, -0.1f };
        for (int i = 0; i < 2; i++)
        {
            armed[i] = Trigger("Spikes" + i, new Vector3(at[i], 0.1f), new Vector2(0.4f, 0.2f), cenario);
            armed[i].AddComponent<BaseEnemy>();
            armed[i].GetComponent<BoxCollider2D>().enabled = false;
            armed[i].SetActive(false);
            unarmed[i] = Obj("SpikesDown" + i, new Vector3(at[i], 0), cenario);
            clip.events.Add(new AnimationEvent { state = "ActivateTrap", target = armed[i], active = true });
            clip.events.Add(new AnimationEvent { state = "ActivateTrap", target = unarmed[i], active = false });
        }
        LevelPut<Skull>(skull, s =>
        {
            s._anim = clip;
            s._modelsActivated = armed;
            s._modelsDesactivated = unarmed;
            s.startDelay = 0.2f;
            s.delay = 0.8f;
        }, ("_materials", 2));
    }

    static void LevelWebJumperVent(GameObject cenario)
    {
        GameObject web = Trigger("Teia", new Vector3(-1.5f, 0.3f), new Vector2(0.2f, 0.6f), cenario);
        web.AddComponent<Animator>();
        web.AddComponent<Teia>();
        LevelPut<Jumper>(Trigger("Jumper", new Vector3(0, 0.05f), new Vector2(0.3f, 0.1f), cenario), j => { j.jumpForce = 6; j.rearmTimer = 1; }, ("_models", 2));
        Add<Vent>(Trigger("Vent", new Vector3(0.7f, 1.5f), new Vector2(0.6f, 3), cenario));
    }

    static void LevelTeleporters(GameObject cenario)
    {
        // Past the first part the runner is sent back left, onto the last part.
        GameObject a = Trigger("TeleA", new Vector3(2.2f, 0.5f), new Vector2(0.2f, 1), cenario);
        GameObject b = Trigger("TeleB", new Vector3(-2.8f, 0.15f), new Vector2(0.2f, 0.4f), cenario);
        LevelPut<Teleporte>(a, t => t.otherTele = b);
        LevelPut<Teleporte>(b, t => t.otherTele = a);
        GameObject.Find("Character").AddComponent<Teleportable>();
    }

    static void LevelDoors(GameObject cenario)
    {
        // The plate under the middle door opens it while the runner is near; the switch opens the
        // door before the first part until it is passed again; the wall checker turns the runner
        // before the right wall.
        GameObject door = Solid("Door", new Vector3(0.4f, 0.6f), new Vector2(0.2f, 1.2f), "Wall", cenario);
        LevelPut<Door>(Obj("Plate", new Vector3(0.4f, 0.1f), cenario), d =>
        {
            d.door = door.transform;
            d.checkPoint = d.transform;
            d.radius = 0.8f;
            d.collideWith = LayerMask.GetMask("Default");
            d.doorSize = 1.3f;
            d.vertical = true;
        }, ("buttonModels", 2));
        GameObject lightDoor = Solid("LightDoor", new Vector3(1, 0.6f), new Vector2(0.2f, 1.2f), "Wall", cenario);
        LevelPut<DoorLight>(Trigger("DoorLight", new Vector3(-1.6f, 0.1f), new Vector2(0.2f, 0.2f), cenario), d =>
        {
            d.door = lightDoor.transform;
            d.doorSize = 1.3f;
            d.vertical = true;
            d.dir = 1;
            d.on = true;
        }, ("buttonModels", 2));
        Trigger("WallChecker", new Vector3(2.4f, 0.3f), new Vector2(0.2f, 0.6f), cenario).AddComponent<WallChecker>();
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
