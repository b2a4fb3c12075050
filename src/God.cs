/*
 * Holds the world, level, llama and balloon tables and the player's totals and settings in one
 * instance kept across scenes. Awake keeps the first instance, destroys later copies, and lays
 * saved progress over the inspector values when a save exists. SaveGame and LoadGame walk the same
 * key scheme, so a key renamed in one must change in the other. Other scripts read and write these
 * fields directly between saves.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's data and progress, kept across scenes and reached through _god. Progress is saved
/// to PlayerPrefs; a fresh game keeps the inspector data.
/// </summary>
public class God : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake; other scripts reach the game's data through it, so it is null until
    /// that Awake runs.
    /// </summary>
    public static God _god;

    [Serializable]
    public class LevelsData {
        public string levelName;
        public bool unlocked;
        public bool llama;
        public float bestTime;
        // 1 gold, 2 silver, 3 bronze, 4 no trophy.
        public int currentTrofy = 4;
        public float gold;
        public float silver;
    }

    [Serializable]
    public class WordsData {
        public bool unlocked;
        public int unlockCost;
        public LevelsData[] levelsData;
    }

    [Serializable]
    public class LlamaCollorsData {
        public string name;
        public bool unlocked;
        public Material materialLlama, hat, colar;
        public Material materialLlamaDessaturated, hatDessaturated, colarDessaturated;
        public Mesh hatMesh, colarMesh;
    }

    [Serializable]
    public class Balloons {
        public string name;
        public bool unlocked;
        public GameObject balloonPrefab;
    }

    public WordsData[] _wordsData;
    public LlamaCollorsData[] _llamaCollorsData;
    public Balloons[] _balloons;

    public int totalCoins;
    public int totalMedals;
    public int totalDiamonds;
    /// <summary>
    /// Non-zero stops AdsManager from showing interstitials; it is saved under the key whose
    /// presence marks a saved game.
    /// </summary>
    public int removeAds;

    public int currentWorld;
    public int currentLevel;
    public int currentLlama;
    public int equipedBalloon;
    public int currentLanguage;
    public bool soundEnable = true;

    public int bestScoreEndless;
    public int llamaBoxOpened;
    public int openedChests;
    public int dailyRewardTimes = 1;
    public DateTime lastDaily;
    public int huntLevel = 1;

    public int deaths;
    public int timesPlayed;
    public Vector3 lastDeath;
    public string lastScene;
    public string levelToBeLoaded;
    public float loadingWaitTime;

    public float adsTimer;
    public float adsDelay;
    public float rateUsTimer;
    public bool firtsOpening = true;
    public bool openStore;

    public bool gotTime;
    public DateTime currentDateTime;

    void Awake() {
        if (_god != null) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        _god = this;
        // The clock is read once here; NewDailyReward reads it again when it is asked.
        currentDateTime = DateTime.Now;
        gotTime = true;
        // "RemoveAds" is written by every save, so it marks a game that has been saved before.
        if (PlayerPrefs.HasKey("RemoveAds")) {
            // LoadGame overwrites every saved field, so inspector defaults such as
            // dailyRewardTimes = 1 and huntLevel = 1 hold only until the first save.
            LoadGame();
        }
    }

    /// <summary>
    /// After every Awake, so SoundManager's starting volume does not unmute a muted game.
    /// </summary>
    void Start() {
        if (!soundEnable) {
            AudioListener.volume = 0;
        }
    }

    public void SaveGame() {
        for (int w = 0; w < _wordsData.Length; w++) {
            SetBool("W" + w + "_unlocked", _wordsData[w].unlocked);
            for (int l = 0; l < _wordsData[w].levelsData.Length; l++) {
                LevelsData d = _wordsData[w].levelsData[l];
                // Worlds count from 0 but levels from 1 in keys: world 0, level index 2 gives the
                // prefix "W0_L3_", so its time is "W0_L3_bestTime".
                string k = "W" + w + "_L" + (l + 1) + "_";
                SetBool(k + "unlocked", d.unlocked);
                SetBool(k + "llama", d.llama);
                PlayerPrefs.SetFloat(k + "bestTime", d.bestTime);
                PlayerPrefs.SetInt(k + "currentTrofy", d.currentTrofy);
            }
        }
        // Llamas and balloons are keyed by array index, so reordering either array moves saved
        // unlocks onto other entries.
        for (int i = 0; i < _llamaCollorsData.Length; i++) {
            SetBool("Llama" + i + "_unlocked", _llamaCollorsData[i].unlocked);
        }
        for (int i = 0; i < _balloons.Length; i++) {
            SetBool("Balloon" + i + "_unlocked", _balloons[i].unlocked);
        }
        PlayerPrefs.SetInt("TotalCoins", totalCoins);
        PlayerPrefs.SetInt("TotalMedals", totalMedals);
        PlayerPrefs.SetInt("TotalDiamonds", totalDiamonds);
        PlayerPrefs.SetInt("CurrentLlama", currentLlama);
        PlayerPrefs.SetInt("EquipedBalloon", equipedBalloon);
        PlayerPrefs.SetInt("CurrentLanguage", currentLanguage);
        SetBool("SoundEnable", soundEnable);
        PlayerPrefs.SetInt("BestScoreEndless", bestScoreEndless);
        PlayerPrefs.SetInt("LlamaBoxOpened", llamaBoxOpened);
        PlayerPrefs.SetInt("OpenedChests", openedChests);
        PlayerPrefs.SetInt("DailyRewardTimes", dailyRewardTimes);
        PlayerPrefs.SetString("LastDaily", lastDaily.ToBinary().ToString());
        PlayerPrefs.SetInt("HuntLevel", huntLevel);
        PlayerPrefs.SetInt("RemoveAds", removeAds);
        // PlayerPrefs.Save writes the values to disk now instead of waiting for the game to quit.
        PlayerPrefs.Save();
    }

    void LoadGame() {
        // Only keys for entries in the current arrays are read; GetInt gives 0 for a missing key,
        // so a level added after a save loads locked, with bestTime 0 and currentTrofy 0.
        for (int w = 0; w < _wordsData.Length; w++) {
            _wordsData[w].unlocked = GetBool("W" + w + "_unlocked");
            for (int l = 0; l < _wordsData[w].levelsData.Length; l++) {
                LevelsData d = _wordsData[w].levelsData[l];
                string k = "W" + w + "_L" + (l + 1) + "_";
                d.unlocked = GetBool(k + "unlocked");
                d.llama = GetBool(k + "llama");
                d.bestTime = PlayerPrefs.GetFloat(k + "bestTime");
                d.currentTrofy = PlayerPrefs.GetInt(k + "currentTrofy");
            }
        }
        for (int i = 0; i < _llamaCollorsData.Length; i++) {
            _llamaCollorsData[i].unlocked = GetBool("Llama" + i + "_unlocked");
        }
        for (int i = 0; i < _balloons.Length; i++) {
            _balloons[i].unlocked = GetBool("Balloon" + i + "_unlocked");
        }
        totalCoins = PlayerPrefs.GetInt("TotalCoins");
        totalMedals = PlayerPrefs.GetInt("TotalMedals");
        totalDiamonds = PlayerPrefs.GetInt("TotalDiamonds");
        currentLlama = PlayerPrefs.GetInt("CurrentLlama");
        equipedBalloon = PlayerPrefs.GetInt("EquipedBalloon");
        currentLanguage = PlayerPrefs.GetInt("CurrentLanguage");
        soundEnable = GetBool("SoundEnable");
        bestScoreEndless = PlayerPrefs.GetInt("BestScoreEndless");
        llamaBoxOpened = PlayerPrefs.GetInt("LlamaBoxOpened");
        openedChests = PlayerPrefs.GetInt("OpenedChests");
        dailyRewardTimes = PlayerPrefs.GetInt("DailyRewardTimes");
        // Rebuilds the DateTime from the ToBinary number that SaveGame stored as text.
        lastDaily = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("LastDaily")));
        huntLevel = PlayerPrefs.GetInt("HuntLevel");
        removeAds = PlayerPrefs.GetInt("RemoveAds");
    }

    void SetBool(string key, bool b) {
        PlayerPrefs.SetInt(key, b ? 1 : 0);
    }

    bool GetBool(string key) {
        // Only a stored 1 reads as true; 0, a missing key or any other number reads as false.
        return PlayerPrefs.GetInt(key) == 1;
    }

    /// <summary>
    /// Seconds from last to now; the clock is read again so a long session stays current.
    /// </summary>
    public double NewDailyReward(DateTime last) {
        currentDateTime = DateTime.Now;
        // For example, a last of 10:00 with the clock at 10:30 gives 1800.
        return (currentDateTime - last).TotalSeconds;
    }

    public void ChangeLanguage(int i) {
        // The index picks from LocalizationManager's _languages list and is the same number saved
        // as CurrentLanguage.
        currentLanguage = i;
        LocalizationManager._localizationManager.SetLanguage(LocalizationManager._localizationManager._languages[i]);
    }
}
