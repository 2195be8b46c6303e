/*
 * Runs the game-over screen. Start counts the game over and submits the score. It then decides
 * which offers appear: a gift, a revive, an interstitial ad or a crystal-reward video. After that,
 * Update keeps the crystal totals and unlock buttons current every frame. Lasting counters and
 * flags live in SavesManager and tuning thresholds in GameManager, so the call order in Start
 * matters: ShowGift saves GameOverCount before ShowCrystalsRewardUI reads it, and the ReviveShown
 * flag set by the revive offer blocks the interstitial and defers cross-promo. Rewarded-video
 * results return through AwardedVideoCompleted, keyed by the placement string passed to
 * ShowAwardedVideo. Purchase results return through the IAP events subscribed in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using RalvoTo.Plugins.Ads;
using RalvoTo.Plugins.IAP;
using RalvoTo.Plugins.Utils;

/// <summary>
/// Inherits ScreenBase for NavigateToNextScreen, which the store button uses, and for the
/// banner-position fields that Start fills.
/// </summary>
public class GameOverUI : ScreenBase
{
    public GameObject InGameUi;
    public Transform ScoreBackground;
    public Text rewardedCrystalsNumberText;
    public Image soundImage;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    /// <summary>
    /// 1 means sound on and 0 means off; read from the SoundIsOn pref and flipped by OnClickSound.
    /// </summary>
    private int soundIsOn;
    public Text latestScoreText;
    public string latestScoreTextPrefix;
    private int latestScore;
    public Text bestScoreText;
    public string bestScoreTextPrefix;
    private int bestScore; 
    public GameObject SettingsParentObject;
    public GameObject NoAdsButton;
    public GameObject RestoreButton;
    public string rateUsUrl;
    public GameObject SettingsObject;
    public GameObject ReviveUiObject;
    public GameObject RewardUiObject;
    public GameObject CrystalRewardUi;
    public GameObject ShareButtonCrystalObject;
    public Text RewardValueText;
    public GameObject NewSkateInStoreObject;
    public GameObject GiftObject;
    public Text totalCrystalsCountText;
    public Text rewardSkateCrystalCountText;
    public GameObject RandomSkateUnlockParent;
    public GameObject RandomSkateUnlockButtonParent;
    public RectTransform crossPromoCoordinatsObject;
    /// <summary>
    /// Invoked only from AwardedVideoCompleted, when the finished video used the revive placement.
    /// </summary>
    public UnityEvent OnReviveEvent;
    /// <summary>
    /// Animator trigger fired on RewardUiObject whenever OnlClickGift grants a crystal award.
    /// </summary>
    private string rewardAnimString = "reward";
    /// <summary>
    /// Per-instance flag, so only the first share on this screen grants a crystal.
    /// </summary>
    private bool shared;
    /// <summary>
    /// Together with giftRewardsShown, keeps the gift and the crystal-reward video offer from
    /// appearing on the same game over.
    /// </summary>
    private bool crystalRewardsShown;
    private bool giftRewardsShown;
    public Transform MainMenuParent;
    public GameObject RandomUnlockObj;
    public GameObject RandomRewardUiObj;
    public GameObject gdprWindow;
    /// <summary>
    /// Set when this screen showed an interstitial; OnClickRestart then sets
    /// GameManager.RunInterstitial.
    /// </summary>
    private bool interstitialShown;
    /// <summary>
    /// Cross-promo deferred because the revive offer was on screen; OnClickHideRevive requests it
    /// after the player dismisses revive.
    /// </summary>
    private bool shouldShowCrossPromo;
    private bool crossPromoShown;
    private void Awake()
    {
        // On iPad the whole screen is scaled to 70% on all three axes.
        if (DeviceOptions.IsIpad())
        {
            transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Clears the restart guard so that OnClickRestart works again on this new game-over
        // screen.
        Constants.GameIsStarting = false;

        // Records the main menu's world Y as the base height for banner-ad layout held in
        // ScreenBase.
        bannerAdPArentStartPosY = MainMenuParent.transform.position.y;

        SetSound();

        // Must run before ShowCrystalsRewardUI, because it advances and saves GameOverCount and
        // may set giftRewardsShown, and that method reads both.
        ShowGift();

        rewardedCrystalsNumberText.text = "+" + GameManager.Instance.RewardedCrystalsNumber;

        // Ads were bought in an earlier run, so the purchase buttons and banner are hidden right
        // away.
        if(SavesManager.Instance.AdsRemoved == 1)
        {
            RemoveAds();
        }

        // These subscriptions are removed in OnClickRestart before the scene reloads.
        InAppsController.Instance.OnProductPurchaseComplete += OnProductPurchaseComplete;
        InAppsController.Instance.OnProductRestoreComplete += OnProductRestoreComplete;
        InAppsController.Instance.OnProductPurchaseFailed += OnProductPurchaseFailed;

        if (SavesManager.Instance.AllSkatesAreUnlocked == 1)
        {
            RandomUnlockObj.SetActive(false);
        }

        SubmitScore();

        // Offers revive only when a rewarded video is ready, revive has not been offered this run,
        // and the score is within 5 of the best. With HighScore 40, a score of 35 qualifies and 34
        // does not. ReviveShown stays true until OnClickRestart, so a revived run gets no second
        // offer at its next game over.
        if(AdsController.Instance.AwardedVideoIsAvailable() && !SavesManager.Instance.ReviveShown && SavesManager.Instance.CurrentScore >= SavesManager.Instance.HighScore - 5)
        {
            ShowRevive();
            // Setting the flag here, before the checks below, also blocks the interstitial in
            // ShowCrystalsRewardUI and defers cross-promo for this game over.
            SavesManager.Instance.ReviveShown = true;
        }

        // crystalRewardsShown is still false at this point because ShowCrystalsRewardUI runs at
        // the end of Start, so only a gift from ShowGift skips the session counter.
        if(!crystalRewardsShown && !giftRewardsShown)
        {
            SavesManager.Instance.SessionGameOverCounter += 1;
       
            // On the fetch count and on the first game over, nothing happens and the counter keeps
            // climbing. Because this test runs first, it also wins when the show count equals
            // either value.
            if (SavesManager.Instance.SessionGameOverCounter == GameManager.Instance.GameOverCountToFetchCrossPromo || SavesManager.Instance.SessionGameOverCounter == 1)
            {
            }
            else if (SavesManager.Instance.SessionGameOverCounter == GameManager.Instance.GameOverCountToShowCrossPromo)
            {
                // Players who removed ads get no cross-promo, but the counter is still reset
                // below.
                if (SavesManager.Instance.AdsRemoved == 0)
                {                    
                    // While revive is on screen, the promo waits for OnClickHideRevive.
                    if (!SavesManager.Instance.ReviveShown)
                    {
                        crossPromoShown = true;
                        TelbetorPromo.RequestTelbetorPromo();
                    }
                    else
                    {
                        shouldShowCrossPromo = true;
                    }
                }

                // Starting again from 0 means the promo returns only after another full cycle of
                // game overs.
                SavesManager.Instance.SessionGameOverCounter = 0;
            }            
        }        
		// Runs last so that it sees the revive and gift decisions made above.
		ShowCrystalsRewardUI ();
    }

    private void SubmitScore()
    {
        // The score is reported only when the platform user is signed in; otherwise it is not
        // sent.
        if (Social.localUser.authenticated)
        {
            // ScoreSubmitted receives the success flag as a callback and only logs it.
            Social.ReportScore(SavesManager.Instance.CurrentScore, "LEADERBOARD_ID", ScoreSubmitted);
        }        
    }

    public void FacebookLike()
    {
        
    }

    private void ScoreSubmitted(bool success)
    {
        print("Score submitted status: " + success);
    }

    private void OnEnable()
    {
        AdsController.Instance.OnIncentivizedComplete += AwardedVideoCompleted;
    }

    private void OnDisable()
    {
        AdsController.Instance.OnIncentivizedComplete -= AwardedVideoCompleted;
    }

    protected override void ChangeMenuCoordsAfterBannerAd()
    {
        // Only records whether the banner is loaded; no menu coordinates change here.
        bannerAdIsLoaded = AdsController.Instance.BannerAdIsLoaded;
    }     

    /// <summary>
    /// Reads both values from SavesManager, so InGameUI.SaveScores must have stored the run first
    /// for them to be current.
    /// </summary>
    public void ShowScores()
    {
        latestScoreText.text = SavesManager.Instance.LatestScore.ToString();
        bestScoreText.text = SavesManager.Instance.HighScore.ToString();
    }

    /// <summary>
    /// Routes a finished rewarded video by the placement string last passed to ShowAwardedVideo.
    /// The revive placement invokes OnReviveEvent, and the crystal placement grants the award
    /// through OnlClickGift(1). Every completion, including any other placement, sets
    /// RunInterstitial.
    /// </summary>
    public void AwardedVideoCompleted()
    {
        if(AdsController.Instance.LastPlaceAwardCalled == "skateunlocked_")
        {
            OnReviveEvent.Invoke();
        }
        else if (AdsController.Instance.LastPlaceAwardCalled == "crystalsreward")
        { 
            OnlClickGift(1);
        }

        GameManager.Instance.RunInterstitial = true;        
    }

    // Update is called once per frame
    void Update()
    {
        // Hides the in-game HUD on every frame while this screen is active, so anything that turns
        // it back on is overridden.
        InGameUi.SetActive(false);
        // Polled each frame, so crystal changes from gifts, shares or skate unlocks appear without
        // explicit refresh calls.
        UpdateTotalCrystalsCount();
    }

    private void UpdateTotalCrystalsCount()
    {
        totalCrystalsCountText.text = SavesManager.Instance.TotalCrystalsCount + " x";

        rewardSkateCrystalCountText.text = SavesManager.Instance.TotalCrystalsCount + "/";

        // Having at least the first unlock price in crystals enables the random-skate unlock, but
        // the unlock object stays hidden once every skate is owned. For example, with a price of
        // 100 and 99 crystals, all three objects are hidden.
        if (SavesManager.Instance.TotalCrystalsCount >= GameManager.Instance.firstCharacterUnlockPrice)
        {
            RandomUnlockObj.SetActive(SavesManager.Instance.AllSkatesAreUnlocked == 0);
            RandomSkateUnlockParent.SetActive(true);
            RandomSkateUnlockButtonParent.SetActive(true);
        }
        else
        {
            RandomSkateUnlockParent.SetActive(false);
            RandomSkateUnlockButtonParent.SetActive(false);
            RandomUnlockObj.SetActive(false);
        }

        // The store badge uses its own threshold, separate from the unlock price.
        if (SavesManager.Instance.TotalCrystalsCount >= GameManager.Instance.CrystalsCountToShowBuyIcon)
        {
            NewSkateInStoreObject.SetActive(true);
        }
        else
        {
            NewSkateInStoreObject.SetActive(false);
        }
    }    

    /// <summary>
    /// Does nothing while the GDPR flag is set. Otherwise it opens the reward window and plays this
    /// object's AudioSource when sound is on.
    /// </summary>
    public void OnClickUnlockRandomSkate()
    {
        if(!SavesManager.Instance.GdprWindowShown)
        {
            RandomRewardUiObj.SetActive(true);
            if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
            {
                GetComponent<AudioSource>().Play();
            }
        }        
    }

    private void SetSound()
    {
        // A missing pref defaults to 1, so sound starts on.
        soundIsOn = PlayerPrefs.GetInt("SoundIsOn", 1);
        soundImage.sprite = soundIsOn == 1 ? soundOnSprite : soundOffSprite;
    }

    private void ShowRevive()
    {
        ReviveUiObject.SetActive(true);
    }

    public void OnClickHideRevive()
    {
        if(!SavesManager.Instance.GdprWindowShown)
        { 
            ReviveUiObject.SetActive(false);
            if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
            {
                SfxManager.Instance.PlayClickSound();
            }

            // Requests the cross-promo that Start deferred while revive was showing.
            if(shouldShowCrossPromo)
            {
                crossPromoShown = true;
                TelbetorPromo.RequestTelbetorPromo();
            }
        }
    }

	void ShowCrystalsRewardUI()
	{
        // The interstitial takes precedence over the crystal-reward offer. It is skipped after ads
        // are removed, when revive was offered this run, or when a gift is showing.
        if (GameManager.Instance.InterstitialAvailableToShow && SavesManager.Instance.AdsRemoved == 0 && !SavesManager.Instance.ReviveShown && !giftRewardsShown)
        {
            AdsController.Instance.ShowInterstatialAd();
            interstitialShown = true;
            print("interstitial shown");
        }
        else
        {
            // This is the count that ShowGift has just advanced and saved.
            int gameOverCount = SavesManager.Instance.GameOverCount;

            // Offers the video on every AwardedVideoShowCount-th game over: with a value of 3,
            // counts 3 and 6 qualify. A count of 0, left by a gift-cycle reset, never qualifies,
            // and the offer also needs a ready video.
            if (gameOverCount > 0 && gameOverCount % GameManager.Instance.AwardedVideoShowCount == 0 && !giftRewardsShown)
            {
                if(AdsController.Instance.AwardedVideoIsAvailable())
                {
                    crystalRewardsShown = true;
                    CrystalRewardUi.SetActive(true);
                }                
            }
        }
    }

    private void OnClickCrystalRewardVideo()
    {
		if (!SavesManager.Instance.GdprWindowShown && AdsController.Instance.AwardedVideoIsAvailable())
		{			
			SavesManager.Instance.InterstitialVideoCounter = 0;			            
            AdsController.Instance.ShowAwardedVideo("crystalsreward");
            CrystalRewardUi.SetActive(false);			
			if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
			{
				SfxManager.Instance.PlayClickSound();
			}
		}
    }

    /// <summary>
    /// Advances the saved game-over count and shows the gift, which is child 1 of GiftObject. The
    /// first gift appears when the count equals FirstGameOverNumber and does not reset it. Later
    /// gifts appear when the count equals MaxGameOverCountToShowGift, which resets it to 0.
    /// Example: first number 2 and max 5 give gifts on the 2nd and 5th game overs, then every fifth
    /// one.
    /// </summary>
    private void ShowGift()
	{
		int gameOverCount = SavesManager.Instance.GameOverCount;
		gameOverCount += 1;

		if (SavesManager.Instance.FirstGameOverAppeared == 0)
		{
			if (gameOverCount == SavesManager.Instance.FirstGameOverNumber)
			{
				GiftObject.transform.GetChild(1).gameObject.SetActive(true);
				giftRewardsShown = true;
				SavesManager.Instance.FirstGameOverAppeared = 1;
			}
		}
		else
		{
			if (gameOverCount == GameManager.Instance.MaxGameOverCountToShowGift)
			{
				if(!crystalRewardsShown)
				{
					GiftObject.transform.GetChild(1).gameObject.SetActive(true);
					giftRewardsShown = true;
				}                    

				// Resets whether or not the gift was shown, so the cycle always restarts.
				gameOverCount = 0;
			}
		}		

		// Saved every time so the count carries over to the next game over.
		SavesManager.Instance.GameOverCount = gameOverCount;
	}

    public void OnClickRestart()
    {
        // GameIsStarting blocks repeated taps while the scene loads; Start on the next game-over
        // screen clears it.
        if(!Constants.GameIsStarting)
        { 
            if (!SavesManager.Instance.GdprWindowShown)
            {
                Constants.GameIsStarting = true;

                // Unsubscribes before the scene changes, so the IAP and ad singletons stop calling
                // back into this screen.
                InAppsController.Instance.OnProductPurchaseComplete -= OnProductPurchaseComplete;
                InAppsController.Instance.OnProductRestoreComplete -= OnProductRestoreComplete;
                InAppsController.Instance.OnProductPurchaseFailed -= OnProductPurchaseFailed;

                UnityEngine.Handheld.StopActivityIndicator();

                AdsController.Instance.OnIncentivizedComplete -= AwardedVideoCompleted;

                // Loads build index 1 asynchronously; the lines below still run in this frame.
                SceneManager.LoadSceneAsync(1);
                if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
                {
                    SfxManager.Instance.PlayClickSound();
                }
                // Re-enables the revive offer for the next run.
                SavesManager.Instance.ReviveShown = false;

                if (interstitialShown)
                {
                    GameManager.Instance.RunInterstitial = true;
                }

                // Counts each run that ends in a restart from this screen.
                int totalGameSessionsCount = SavesManager.Instance.TotalGameSessionsCount;
                totalGameSessionsCount += 1;
                SavesManager.Instance.TotalGameSessionsCount = totalGameSessionsCount;
            }            
        }
        
    }

    public void OnClickRate()
    {
        if (!SavesManager.Instance.GdprWindowShown && SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
        {
            SfxManager.Instance.PlayClickSound();
        }
        if (!SavesManager.Instance.GdprWindowShown)
        {
            Application.OpenURL(rateUsUrl);
        }
    }

    public void OnClickLeaderboard()
    {
        if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
        {
            SfxManager.Instance.PlayClickSound();
        }
        GameManager.Instance.ShowLeaderboards();
    }

    public void OnClickSound()
    {
        if(!SavesManager.Instance.GdprWindowShown)
        { 
            soundIsOn = PlayerPrefs.GetInt("SoundIsOn", 1);
            // Turns 1 into 0 and 0 into 1; the result is saved before SetSound updates the icon.
            soundIsOn = Mathf.Abs(1 - soundIsOn);
            PlayerPrefs.SetInt("SoundIsOn", soundIsOn);

            SetSound();
        }
    }

    public void OnClickShare()
    {
        if (!shared)
        {
            // Only the first share on this screen instance adds one crystal; later shares add
            // none.
            SavesManager.Instance.TotalCrystalsCount += 1;
		}
        latestScore = SavesManager.Instance.LatestScore;

		ShareButtonCrystalObject.SetActive (false);

        if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
        {
            SfxManager.Instance.PlayClickSound();
        }

        shared = true;

        // Uses the score of the run that just ended, from SavesManager.CurrentScore.
        string shareText = "OMG! I scored " + SavesManager.Instance.CurrentScore + " points in #SkateFlip ! Can you beat my score?" + "https://play.google.com/store/apps/details?id=com.telbetor.skateflip";

        // Opens the native share sheet; the crystal has already been granted above, whether or not
        // the share completes.
        new NativeShare()
            .SetTitle("Share score")
            .SetSubject("Highscore subject")            
            .SetText(shareText).Share();
    }

    public void OnClickNoAds()
    {
        if(!SavesManager.Instance.GdprWindowShown)
        { 
            // Buys the first configured product. The spinner started below is stopped by
            // OnProductPurchaseComplete through RemoveAds.
            InAppsController.Instance.PurchaseProduct(InAppsController.Instance.iOSProducts[0].Id);

            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
            Handheld.StartActivityIndicator();

            if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
            {
                SfxManager.Instance.PlayClickSound();
            }
        }
    }

    public void OnClickRestore()
    {
        if(!SavesManager.Instance.GdprWindowShown)
        {
            // Restore results arrive through OnProductRestoreComplete, which calls RemoveAds.
            InAppsController.Instance.RestoreProducts();
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
            Handheld.StartActivityIndicator();

            if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
            {
                SfxManager.Instance.PlayClickSound();
            }
        }
    }

    private void OnProductPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        print("Purchase failed: " + failureReason.ToString());
    }

    public void OnClickShowGdPrWindow()
    {
        gdprWindow.SetActive(true);
        // While this flag is set, most buttons on this screen ignore taps.
        SavesManager.Instance.GdprWindowShown = true;
    }

    private void OnProductPurchaseComplete(Product product, bool completed)
    {
        // Ads are removed only when the purchase reports itself completed.
        if (completed)
        {
            UnityEngine.Handheld.StopActivityIndicator();
            RemoveAds();
        }
    }

    private void OnProductRestoreComplete()
    {
        RemoveAds();
    }    

    /// <summary>
    /// Hides the purchase and restore buttons, moves the settings group down by 100 local units and
    /// hides the banner. It also saves AdsRemoved = 1, so Start repeats this on later game overs.
    /// </summary>
    private void RemoveAds()
    {
        NoAdsButton.SetActive(false);
        RestoreButton.SetActive(false);

        SettingsParentObject.transform.localPosition = new Vector2(SettingsParentObject.transform.localPosition.x, SettingsParentObject.transform.localPosition.y - 100);

        AdsController.Instance.HideBannerAd();

        SavesManager.Instance.AdsRemoved = 1;

        Handheld.StopActivityIndicator();        
    }

    private void OnProductRestoreFailed()
    {
        print("product restore failed");
    }

    public void Shared()
    {
        // Unlike OnClickShare, this grants a crystal on every call, with no once-only check.
        SavesManager.Instance.TotalCrystalsCount += 1;
	}

    public void OnClickSettings()
    {
        if(!SavesManager.Instance.GdprWindowShown)
        { 
            SettingsObject.SetActive(!SettingsObject.activeSelf);

            if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)        
            {
                SfxManager.Instance.PlayClickSound();
            }
        }
    }

    public void OnClickStore()
    {
        if(!SavesManager.Instance.GdprWindowShown)
        { 
            Handheld.StopActivityIndicator();
            if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
            {
                SfxManager.Instance.PlayClickSound();
            }

            // Hides this screen and activates ScreenBase.nextScreen.
            NavigateToNextScreen();
        }
    }

    public void OnClickRevive()
    {
		// The revive itself happens later, in AwardedVideoCompleted, when the video with this
		// placement finishes.
		if (!SavesManager.Instance.GdprWindowShown && AdsController.Instance.AwardedVideoIsAvailable())
		{			
            AdsController.Instance.ShowAwardedVideo("skateunlocked_");
            ReviveUiObject.SetActive(false);
			if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)        
			{
				SfxManager.Instance.PlayClickSound();
			}
            SavesManager.Instance.ReviveShown = true;
        }
    }

    public void OnClickCrystalRewards()
    {
        if(!SavesManager.Instance.GdprWindowShown && AdsController.Instance.AwardedVideoIsAvailable())
        {           
            // Crystals are granted when the video completes, through AwardedVideoCompleted.
            AdsController.Instance.ShowAwardedVideo("crystalsreward");            
            CrystalRewardUi.SetActive(false);
            if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
            {
                SfxManager.Instance.PlayClickSound();
            }
        }
    }
    
    /// <summary>
    /// Hides both gift children. Index 1 also grants the pending crystal award, then lowers the
    /// next award by nextGiftShowDecreasePercentage of the first unlock price, never below
    /// minimumGiftPercentage of it. Example: with price 100, decrease 20, minimum 10 and an award
    /// of 50, the player gets +50, and later awards are 30, 10, 10 and so on.
    /// </summary>
    public void OnlClickGift(int index)
	{
		if (!SavesManager.Instance.GdprWindowShown)
		{						
			GiftObject.transform.GetChild(0).gameObject.SetActive (false);
			GiftObject.transform.GetChild(1).gameObject.SetActive (false);

			if (index == 1)
			{
                CrystalRewardUi.SetActive(false);

				RewardUiObject.SetActive(true);

				int next = SavesManager.Instance.NextAwardCrystalCount;
				SavesManager.Instance.TotalCrystalsCount += next;

				RewardValueText.text = "+" + next;

				RewardUiObject.GetComponent<Animator>().SetTrigger(rewardAnimString);

				int crystalsCount = GameManager.Instance.firstCharacterUnlockPrice;

                // Integer arithmetic: 100 * 20 / 100 gives 20, and any fractional percentage is
                // truncated.
                int firstDecrease = next - (crystalsCount * GameManager.Instance.nextGiftShowDecreasePercentage / 100);

                int minimumGiftCount = crystalsCount * GameManager.Instance.minimumGiftPercentage / 100;

				SavesManager.Instance.NextAwardCrystalCount = (firstDecrease >= minimumGiftCount) ? firstDecrease : minimumGiftCount;

				if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
				{
					SfxManager.Instance.PlayClickSound();
				}
			}                        
		}
	}


    public void OnClickFacebookLike()
    {
        if(!SavesManager.Instance.GdprWindowShown)
        {
            if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
            {
                SfxManager.Instance.PlayClickSound();
            }
            GameManager.Instance.FacebookLike();
        }   
	}	
	
	public void OnClickInstagramLike()
	{
        if(!SavesManager.Instance.GdprWindowShown)
        { 
		    if (SavesManager.Instance.GetKeyUnlocked("SoundIsOn", 1) == 1)
		    {
		    	SfxManager.Instance.PlayClickSound();
		    }
		    GameManager.Instance.InstagramFollow();
		}
	}
}
