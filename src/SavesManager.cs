using UnityEngine;
using RalvoTo.Plugins.Utils;

/// <summary>
/// The game's saves on PlayerPrefs, kept across starts. Values for this run only live on this
/// object, which is kept across scene loads.
/// </summary>
public class SavesManager : SingletonInstance<SavesManager>
{
    public int CurrentScore { get; set; }
    public bool ReviveShown { get; set; }
    public int SessionGameOverCounter { get; set; }
    public bool GdprWindowShown { get; set; }
    public int InterstitialVideoCounter { get; set; }

    public int TotalCrystalsCount
    {
        get { return PlayerPrefs.GetInt("TotalCrystalsCount", 0); }
        set { PlayerPrefs.SetInt("TotalCrystalsCount", value); }
    }

    public int HighScore
    {
        get { return PlayerPrefs.GetInt("HighScore", 0); }
        set { PlayerPrefs.SetInt("HighScore", value); }
    }

    public int LatestScore
    {
        get { return PlayerPrefs.GetInt("LatestScore", 0); }
        set { PlayerPrefs.SetInt("LatestScore", value); }
    }

    public int AdsRemoved
    {
        get { return PlayerPrefs.GetInt("AdsRemoved", 0); }
        set { PlayerPrefs.SetInt("AdsRemoved", value); }
    }

    public int AllSkatesAreUnlocked
    {
        get { return PlayerPrefs.GetInt("AllSkatesAreUnlocked", 0); }
        set { PlayerPrefs.SetInt("AllSkatesAreUnlocked", value); }
    }

    public int CurrentSkateIndex
    {
        get { return PlayerPrefs.GetInt("CurrentSkateIndex", 0); }
        set { PlayerPrefs.SetInt("CurrentSkateIndex", value); }
    }

    public int TotalGameSessionsCount
    {
        get { return PlayerPrefs.GetInt("TotalGameSessionsCount", 0); }
        set { PlayerPrefs.SetInt("TotalGameSessionsCount", value); }
    }

    public int GameOverCount
    {
        get { return PlayerPrefs.GetInt("GameOverCount", 0); }
        set { PlayerPrefs.SetInt("GameOverCount", value); }
    }

    public int FirstGameOverAppeared
    {
        get { return PlayerPrefs.GetInt("FirstGameOverAppeared", 0); }
        set { PlayerPrefs.SetInt("FirstGameOverAppeared", value); }
    }

    /// <summary>
    /// Drawn once from GameManager.FirstgameOverCountToShowGift (x to y), then kept.
    /// </summary>
    public int FirstGameOverNumber
    {
        get
        {
            if (PlayerPrefs.GetInt("FirstGameOverNumber", 0) == 0)
            {
                Vector2 range = GameManager.Instance.FirstgameOverCountToShowGift;
                PlayerPrefs.SetInt("FirstGameOverNumber", Random.Range((int)range.x, (int)range.y + 1));
            }
            return PlayerPrefs.GetInt("FirstGameOverNumber", 0);
        }
    }

    /// <summary>
    /// The next gift's crystals; the first is the unlock price.
    /// </summary>
    public int NextAwardCrystalCount
    {
        get { return PlayerPrefs.GetInt("NextAwardCrystalCount", GameManager.Instance.firstCharacterUnlockPrice); }
        set { PlayerPrefs.SetInt("NextAwardCrystalCount", value); }
    }

    public int GetKeyUnlocked(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetKeyToUnlock(string key)
    {
        PlayerPrefs.SetInt(key, 1);
    }
}
