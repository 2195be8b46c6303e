/*
 * Scores a run from landing events and drives the in-game HUD. OnGameStart resets the score and
 * must run before OnAddScore, which needs the AudioSource it caches. Count landings build a
 * pending reward, ordinary landings bank it, and Perfect landings bank it times a growing
 * multiplier. The running score is copied to SavesManager.CurrentScore, and SaveScores commits the
 * latest and best scores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameUI : MonoBehaviourSingleton<InGameUI>
{
    public Text globalScoreText;
    public Text totalCrystalsCountText;
    public Text perfectScoreText;
    public Text scoreText;
    public int score;

    /// <summary>
    /// Multiplier for Perfect landings. It starts at 1 and is raised before use, so the first
    /// Perfect pays double.
    /// </summary>
    private int perfectCounter = 1;
    /// <summary>
    /// Pending reward built up by Count landings; it is kept across landings until OnResetScore
    /// sets it to 0.
    /// </summary>
    private int curReward;
    private int lastReward;
    private bool didFirstJump;

    public Animator scoreSanimator;
    public Animator perfectAnimator;
    private Camera mainCamera;

    public RectTransform touchCircle;
    private SkateMover.SkateLandingType lastLandingType = SkateMover.SkateLandingType.NoLanding;    

    public bool ignoreFirstJump = true;


    public AudioClip[] pointSounds;
    private AudioSource audioSource;

	public ScoresAnimCallback scoresAnimCallback;

	public Transform TutorialObject;

    private CustomWordLocalizer perfectScoreWord;

    private void Update()
    {
        UpdateTotalCrystalsCount();
        // The localizer is fetched in Update, so at least one frame must have run before a Perfect
        // landing uses it.
        perfectScoreWord = perfectScoreText.GetComponent<CustomWordLocalizer>();
    }

    private void UpdateTotalCrystalsCount()
    {
        totalCrystalsCountText.text = SavesManager.Instance.TotalCrystalsCount + " x";
    }

    public void OnGameStart()
    {        
        score = 0;
        PlayerPrefs.SetInt("LatestScore", score);
        SavesManager.Instance.CurrentScore = score;
        didFirstJump = false;
        mainCamera = Camera.main;
        audioSource = GetComponent<AudioSource>();
    }

    public void OnAddScore(SkateMover.SkateLandingType landingType)
    {                
		// When ignoreFirstJump is set, the first landing after start only plays a sound and scores
		// nothing.
		if (ignoreFirstJump && !didFirstJump)
        {
            didFirstJump = true;
            if (PlayerPrefs.GetInt("SoundIsOn", 1) == 1)
            {
                audioSource.clip = pointSounds[0];
                audioSource.Play();
            }
            return;
        }
		// Example with curReward 3: a Perfect raises the multiplier to 2 and adds 6, and a second
		// adds 9. An ordinary landing then adds 3 and resets the multiplier to 1. With curReward
		// 0, a Perfect still raises the multiplier but adds nothing.
		if (landingType == SkateMover.SkateLandingType.Perfect)
		{
            perfectCounter++;
			int perfectScore = perfectCounter * curReward;
			if (perfectScore > 0)
			{
                perfectScoreText.text = perfectScoreWord.GetLocalisedValue() + " \n " + perfectCounter + "X";
				audioSource.clip = pointSounds[1];
				if (PlayerPrefs.GetInt("SoundIsOn", 1) == 1)
					audioSource.Play();
				score += perfectScore;
				perfectAnimator.SetTrigger("score");
				scoreText.text = "+" + perfectScore;
				scoreSanimator.SetTrigger("score");
			}
		}
		else if (landingType == SkateMover.SkateLandingType.Count)
		{
			curReward += 1;
            perfectScoreText.text = string.Empty;
            lastLandingType = landingType;
            scoreText.text = curReward.ToString();
			scoreSanimator.SetTrigger("score");
		}
		else
		{
			if (curReward > 0)
			{
				audioSource.clip = pointSounds[0];
				if (PlayerPrefs.GetInt("SoundIsOn", 1) == 1)
					audioSource.Play();
				score += curReward;
				scoreText.text = "+" + curReward;
				scoreSanimator.SetTrigger("score");
                perfectCounter = 1;
            }
		}

        SavesManager.Instance.CurrentScore = score;

        globalScoreText.text = score.ToString();   
    }

    public void OnResetScore()
    {
        curReward = 0;
    }    

    /// <summary>
    /// Expects 0 or 1: shows that child of TutorialObject and hides the other through 1 - tutText.
    /// Any negative value hides both.
    /// </summary>
    public void ShowTutorialTexts(int tutText)
    {
        if (tutText >= 0)
        {
            TutorialObject.GetChild(tutText).gameObject.SetActive(true);
            TutorialObject.GetChild(1 - tutText).gameObject.SetActive(false);
                        
        }
        else
        {
            TutorialObject.GetChild(0).gameObject.SetActive(false);
            TutorialObject.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void SaveScores()
    {
        SavesManager.Instance.LatestScore = score;

        if (SavesManager.Instance.LatestScore >= SavesManager.Instance.HighScore)
        {
            SavesManager.Instance.HighScore = SavesManager.Instance.LatestScore;
        }
    }

    public void Revive()
    {
        scoreText.text = string.Empty;
        perfectScoreText.text = string.Empty;
    }
}
