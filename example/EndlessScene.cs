// The "Endless" scene as the engine would load it: the runner, the touch panel, the starter blocks and
// per world the block prefabs, a transition block and three restart blocks, the coin, effect and letter
// pools, the revive group, the results screen with its box and chest screens, the pause screen and the
// shaking camera.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenery
{
    static void Endless()
    {
        GameObject touchCanvas = Obj("touchCanvas");
        Make<EndlessTouchInput>("EndlessTouchInput", touchCanvas);
        Make<PauseScreen>("PauseScreen");
        GameObject cam = Make<ShakeEffect>("Camera").gameObject;
        cam.transform.position = new Vector3(2, 1, -10);
        // Behind the start, so the runner faces +x.
        Solid("StartWall", new Vector3(-0.7f, 1.5f, 0), new Vector2(1, 4), "Wall");

        GameObject c = Obj("CharacterEndless", new Vector3(0, 0.3f, -0.1f));
        c.AddComponent<Rigidbody2D>().gravityScale = 2;
        BoxCollider2D body = c.AddComponent<BoxCollider2D>();
        body.size = new Vector2(0.3f, 0.5f);
        body.offset = new Vector2(0, 0.25f);
        CharacterEndless ch = c.AddComponent<CharacterEndless>();
        GameObject model = Obj("_model", c);
        ch._model = model.transform;
        ch.wallChecker = Obj("wallChecker", new Vector3(0.2f, 0.35f, 0), model).transform;
        ch.lowWallChecker = Obj("lowWallChecker", new Vector3(0.2f, 0.05f, 0), model).transform;
        ch.groundCheck = Obj("groundCheck", model).transform;
        ch.maxVel = 3;
        ch.minVelY = -8;
        ch.jumpHeight = 6;
        ch.flyVelFactor = 1;
        ch.flyYVel = -1;
        ch._normalizedHorizontalSpeed = 1;
        ch.whatIsGround = LayerMask.GetMask("Ground");
        ch.whatIsWall = LayerMask.GetMask("Wall");
        Blank(ch, c, new[] { ("llamaParts", 2) });

        GameObject m = Obj("EndlessSceneManager");
        EndlessSceneManager e = m.AddComponent<EndlessSceneManager>();
        e.touchCanvas = touchCanvas;
        e._camTransform = cam.transform;
        e.worldsDistaces = new[] { 150, 300, 450 };
        e.blockSize = 10;
        e.smoth = 5;
        e.offsetX = 2;
        e.offsetY = 1;
        e.continueGroup = Obj("continueGroup", m, false);
        e.coinsRevive = Obj("coinsRevive", e.continueGroup).AddComponent<Text>();
        e.medalContinue = Obj("medalContinue", e.continueGroup).AddComponent<Text>();
        e.continueTimer = Obj("continueTimer", e.continueGroup).AddComponent<Image>();

        // The prefabs are made on the first load and kept with the assets, as a project's are.
        GameObject pre = assets.transform.Find("EndlessPrefabs")?.gameObject;
        bool build = pre == null;
        if (build)
        {
            pre = Obj("EndlessPrefabs", assets);
            GameObject spirit = Obj("LlamaSpirit", pre);
            Rigidbody2D rb = spirit.AddComponent<Rigidbody2D>();
            rb.isKinematic = true;
            rb.gravityScale = 0;
            spirit.AddComponent<LlamaSpirit>();
            Animator rise = spirit.AddComponent<Animator>();
            rise.defaultState = "LlamaSpirit";
            rise.events.Add(new AnimationEvent { state = "LlamaSpirit", time = 2.5f, functionName = "DesrtoyIt" });
        }
        e.llamaSpirit = pre.transform.Find("LlamaSpirit").gameObject;
        e._worldBlocks = new EndlessSceneManager.WorldBlocks[e.worldsDistaces.Length];
        for (int w = 0; w < e._worldBlocks.Length; w++)
        {
            string p = "W" + (w + 1) + "_";
            if (build)
            {
                Block(p + "Coins", pre, true, 0, 0, 8, 2, 3, 4, 5);
                Block(p + "Hazard", pre, true, 0, 6, 0, 2, 3);
                Block(p + "HazardLetter", pre, true, 0, 4, 8, 6.5f, 7);
                Block(p + "Jumps", pre, true, 0, 3, 0, 5, 6, 7);
                Block(p + "Transition", pre, true, 0, 0, 0, 3, 4, 5, 6, 7);
            }
            var wb = e._worldBlocks[w] = new EndlessSceneManager.WorldBlocks();
            wb._blocks = new[] { "Coins", "Hazard", "HazardLetter", "Jumps" }.Select(n => pre.transform.Find(p + n).gameObject).ToArray();
            wb.transitionBlock = pre.transform.Find(p + "Transition").gameObject;
            wb.restartBlockGroup = new GameObject[3];
            for (int i = 0; i < 3; i++) wb.restartBlockGroup[i] = Block(p + "Restart" + i, null, false, 10 * i, 0, 0, 4, 5, 6);
        }
        e.starterBlock = new GameObject[3];
        for (int i = 0; i < 3; i++) e.starterBlock[i] = Block("Starter" + i, null, true, 10 * i, 0, 0, 4, 5, 6);
        e.firstBlock = Block("FirstBlock", null, false, 0, 0, 8, 3, 4, 5);
        // The window the builder slides: each new block destroys the oldest one.
        e.blocksInScene.AddRange(e.starterBlock);
        e.blocksInScene.Add(e.firstBlock);

        GameObject pool = Obj("Pools");
        e.coinsPool = new GameObject[20];
        for (int i = 0; i < e.coinsPool.Length; i++) e.coinsPool[i] = Pickup<Coin>("Coin" + i, pool);
        e.llamaLettersPrefabs = new GameObject[5];
        for (int i = 0; i < 5; i++) e.llamaLettersPrefabs[i] = Pickup<LlamaLetter>("LlamaLetter" + i, pool);

        EndlessFinishScreen fin = Make<EndlessFinishScreen>("EndlessFinishScreen", null, false, ("llamaLettersMeshRenderer", 5));
        Add<Animator>(fin.gameObject);
        Add<Animator>(fin.llamaLettersGroup);
        fin.llamaBox = Box(null).gameObject;
        fin.chestTime = Chests(null).gameObject;
        e.endlessCompleteCanvas = fin.gameObject;
        CoinsFx(fin.doubleCoinsParticles, fin.totalCoinsText);

        Blank(e, m, new[] { ("coinsFx", 5), ("llamaLettersCanvas", 5) });
        e.fire.SetActive(true);
    }

    /// <summary>
    /// A track block of 10 units from its x: a floor on the Ground layer, coins at the given x, and
    /// when above 0 a hazard to jump and a letter spot.
    /// </summary>
    static GameObject Block(string name, GameObject parent, bool active, float x, float hazard, float letter, params float[] coins)
    {
        GameObject g = Obj(name, new Vector3(x, 0, 0), parent, active);
        EndlessBlock b = g.AddComponent<EndlessBlock>();
        b.blockSize = 10;
        Solid("Floor", new Vector3(5, -0.5f, 0), new Vector2(10, 1), "Ground", g);
        if (hazard > 0)
        {
            Trigger("Hazard", new Vector3(hazard, 0.1f, 0), new Vector2(0.2f, 0.2f), g).AddComponent<BaseEnemy>();
        }
        if (letter > 0) b.llamaCoinPosition = Obj("llamaCoinPosition", new Vector3(letter, 0.3f, 0), g).transform;
        b.coinsPosition = new Transform[coins.Length];
        for (int i = 0; i < coins.Length; i++) b.coinsPosition[i] = Obj("coinsPosition" + i, new Vector3(coins[i], 0.3f, 0), g).transform;
        return g;
    }

    /// <summary>
    /// A pooled pickup: an inactive trigger the runner collects.
    /// </summary>
    static GameObject Pickup<T>(string name, GameObject parent) where T : Component
    {
        GameObject g = Trigger(name, Vector3.zero, new Vector2(0.3f, 0.3f), parent);
        g.SetActive(false);
        g.AddComponent<T>();
        return g;
    }
}
