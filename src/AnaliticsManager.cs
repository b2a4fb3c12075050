/*
 * A single instance kept across scenes posts two custom analytics events: one naming a video
 * placement, and one with God's last scene, deaths and times played as they stand when it is sent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the video placements and the last level's stats to Unity Analytics; kept across scenes.
/// </summary>
public class AnaliticsManager : MonoBehaviour {

    public static AnaliticsManager _analiticsManager;

    void Awake() {
        // A later copy, as when a scene holding one loads again, destroys itself and keeps the
        // first.
        if (_analiticsManager != null) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        _analiticsManager = this;
    }

    public void VideoCount(string placement) {
        Analytics.CustomEvent("Video", new Dictionary<string, object> { { "placement", placement } });
    }

    public void SendLevelStats() {
        Analytics.CustomEvent("LevelStats", new Dictionary<string, object> {
            { "scene", God._god.lastScene },
            { "deaths", God._god.deaths },
            { "timesPlayed", God._god.timesPlayed }
        });
    }
}
