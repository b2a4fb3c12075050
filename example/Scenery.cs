// The scenes the scripts load, built as the engine would load them from the project's scenes:
// each object a blank placeholder named after the field it fills, with the inspector numbers a
// scene would set. Missing art (materials, meshes, sprites, sounds) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenery
{
    /// <summary>
    /// Inactive and kept across scenes, as assets are: holds the prefabs.
    /// </summary>
    public static GameObject assets;

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    public static GameObject Obj(string name, Vector3 position, GameObject parent = null, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        g.transform.localPosition = position;
        return g;
    }

    public static Text TextObj(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// A text whose LabelLocalization translates the tag.
    /// </summary>
    public static Text LabelObj(string name, string tag, GameObject parent, bool active = true)
    {
        Text t = TextObj(name, parent);
        t.gameObject.SetActive(active);
        t.gameObject.AddComponent<LabelLocalization>().text = tag;
        return t;
    }

    /// <summary>
    /// A solid box on a layer ("Ground", "Wall"...).
    /// </summary>
    public static GameObject Solid(string name, Vector3 position, Vector2 size, string layer, GameObject parent = null)
    {
        GameObject g = Obj(name, position, parent);
        g.layer = LayerMask.NameToLayer(layer);
        g.AddComponent<BoxCollider2D>().size = size;
        return g;
    }

    /// <summary>
    /// A trigger box: what the runner walks through (a part, a pickup, a hazard, a switch).
    /// </summary>
    public static GameObject Trigger(string name, Vector3 position, Vector2 size, GameObject parent)
    {
        GameObject g = Obj(name, position, parent);
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = true;
        return g;
    }

    /// <summary>
    /// Adds a component; a script's empty references are filled with blank placeholders under its
    /// object, and its arrays get the lengths given as ("field", length).
    /// </summary>
    public static T Add<T>(GameObject g, params (string field, int length)[] lengths) where T : Component
    {
        T c = g.AddComponent<T>();
        if (c is MonoBehaviour) Blank(c, g, lengths);
        return c;
    }

    public static T Make<T>(string name, GameObject parent = null, bool active = true, params (string field, int length)[] lengths) where T : Component
    {
        return Add<T>(Obj(name, parent, active), lengths);
    }

    public static void Blank(object script, GameObject owner, (string field, int length)[] lengths)
    {
        for (Type t = script.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                object v = f.GetValue(script);
                if (f.FieldType.IsArray)
                {
                    int n = lengths.Where(l => l.field == f.Name).Select(l => l.length).FirstOrDefault();
                    if (n == 0 || ((Array)v).Length > 0) continue;
                    Array a = Array.CreateInstance(f.FieldType.GetElementType(), n);
                    for (int i = 0; i < n; i++) a.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + i, owner), i);
                    f.SetValue(script, a);
                }
                else if (v == null)
                {
                    f.SetValue(script, Placeholder(f.FieldType, f.Name, owner));
                }
            }
        }
    }

    /// <summary>
    /// A blank stand-in for one reference: a hidden object for a GameObject, a child with the
    /// component for an engine component, a blank asset; none for the game's own scripts.
    /// </summary>
    static object Placeholder(Type t, string name, GameObject owner)
    {
        if (t == typeof(GameObject)) return Obj(name, owner, false);
        if (t == typeof(Transform)) return Obj(name, owner).transform;
        if (t.Assembly != typeof(GameObject).Assembly || t == typeof(TextAsset)) return null;
        if (typeof(Component).IsAssignableFrom(t))
        {
            // UI objects (texts, images) stand on a RectTransform, as in a canvas.
            bool ui = t == typeof(RectTransform) || typeof(Graphic).IsAssignableFrom(t);
            var g = new GameObject(name, ui ? new[] { typeof(RectTransform) } : new Type[0]);
            g.transform.SetParent(owner.transform, false);
            return t == typeof(RectTransform) ? g.transform : g.AddComponent(t);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(t))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }
        return null;
    }

    /// <summary>
    /// The chest screen with its three chests, as the menu, the levels and the endless results have it.
    /// </summary>
    public static TreasureTimeScreen Chests(GameObject parent)
    {
        TreasureTimeScreen screen = Make<TreasureTimeScreen>("TreasureTimeScreen", parent, false);
        screen._baus = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject c = screen._baus[i] = Obj("Chest" + i, screen.gameObject);
            Add<Animator>(c);
            RewardChest chest = c.AddComponent<RewardChest>();
            chest._treasureTimeScreen = screen;
            chest._coins = Obj("_coins", c, false);
            chest._coinsText = TextObj("_coinsText", chest._coins);
            Blank(chest, c, new (string, int)[0]);
        }
        // The key a video earns flies from the video button to the key counter; shown at first, its
        // Start hides it.
        screen.currentKeys.transform.localPosition = new Vector3(4, 3, 0);
        screen.videoBt.transform.localPosition = screen.keyFx.transform.localPosition = new Vector3(-4, -3, 0);
        screen.keyFx.SetActive(true);
        LevelPut<KeyBullet>(screen.keyFx, k => { k.target = screen.currentKeys.transform; k.maxArcHeght = 1; });
        return screen;
    }

    /// <summary>
    /// A coin effect: three coins that fly to the coin counter once the effect is shown.
    /// </summary>
    public static void CoinsFx(GameObject fx, Text counter)
    {
        counter.transform.localPosition = new Vector3(4, 3, 0);
        for (int i = 0; i < 3; i++)
        {
            var coin = new GameObject("CoinEarned" + i, typeof(RectTransform));
            coin.transform.SetParent(fx.transform, false);
            LevelPut<CoinEarnedMovement>(coin, c => c._target = (RectTransform)counter.transform);
        }
    }

    /// <summary>
    /// The llama box with the llama it reveals.
    /// </summary>
    public static LlamaBox Box(GameObject parent)
    {
        LlamaBox box = Make<LlamaBox>("LlamaBox", parent, false);
        Add<Animator>(box.gameObject);
        Add<LlamaReward>(box.llama, ("llamaParts", 2));
        return box;
    }

    public static void RegisterScenes()
    {
        Host.RegisterScene("Logo", () => Make<Logo>("Logo"));
        Host.RegisterScene("Splash", () => Make<QuametraLogoScreen>("Splash"));
        Host.RegisterScene("Loading", () => Make<LoadingSceneManager>("Loading"));
        Host.RegisterScene("Inicial", Menu);
        Host.RegisterScene("Endless", Endless);
        for (int w = 0; w < God._god._wordsData.Length; w++)
        {
            for (int l = 0; l < God._god._wordsData[w].levelsData.Length; l++)
            {
                int world = w, level = l;
                Host.RegisterScene(God._god._wordsData[w].levelsData[l].levelName, () => Level(world, level));
            }
        }
    }

    /// <summary>
    /// What lives across scenes: God with its data file, the sound pools, the languages, the store,
    /// the ads and the analytics.
    /// </summary>
    public static void Managers()
    {
        assets = Obj("Assets", null, false);
        UnityEngine.Object.DontDestroyOnLoad(assets);

        God god = Make<God>("God");
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("God").text, god);
        foreach (God.LlamaCollorsData l in god._llamaCollorsData)
        {
            Blank(l, assets, new (string, int)[0]);
        }
        foreach (God.Balloons b in god._balloons)
        {
            b.balloonPrefab = Obj(b.name, assets);
        }

        SoundManager sound = Make<SoundManager>("SoundManager", null, true, ("_audiosSources", 8), ("_audioControlled", 4), ("llamaDeathVoices", 3),
            ("llamaJumpVoices", 3), ("llamaGetArtefactVoices", 3), ("llamaCompleteLevelVoices", 3), ("llamaEnterGameVoices", 3));
        // The looped sources play the clip their inspector gives them.
        sound.walkSource.clip = new AudioClip { name = "walk" };
        sound.walkSource.loop = true;
        sound.coinSource.clip = new AudioClip { name = "coin" };

        LocalizationManager localization = Make<LocalizationManager>("LocalizationManager");
        localization._languages = new List<Language> {
            new Language { Code = "en", StringFile = Resources.Load<TextAsset>("Languages/English") },
            new Language { Code = "pt", StringFile = Resources.Load<TextAsset>("Languages/Portuguese") }
        };

        Make<Purchaser>("Purchaser");
        AdsManager ads = Make<AdsManager>("AdsManager");
        ads.interstitialId = "interstitial";
        ads.rewardBasedVideoId = "rewarded-video";
        Make<AnaliticsManager>("AnaliticsManager");
    }
}
