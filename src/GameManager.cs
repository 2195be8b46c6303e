/*
 * Persistent singleton that holds tuning values for crystals, gifts, cross-promo and ads, plus an
 * interstitial timing gate and social hooks. Awake keeps the first instance across scene loads and
 * destroys any later duplicate. Each frame, while RunInterstitial is set and ads are not removed,
 * a timer runs until InterstitialShowTime and then marks an interstitial as available. Setting
 * RunInterstitial resets that timer and flag. Other methods sign in through Google Play Games,
 * show leaderboards, pass on GDPR choices and open social pages, falling back to the web.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GooglePlayGames;
using RalvoTo.Plugins.Ads;
using UnityEngine;


public class GameManager : MonoBehaviour
{
    public int CrystalsCountToShowBuyIcon;
    public int RewardedCrystalsNumber;
    public int firstCharacterUnlockPrice;
    public int nextGiftShowDecreasePercentage;
    public int minimumGiftPercentage;
    public Vector2 FirstgameOverCountToShowGift;
    public int MaxGameOverCountToShowGift;
    public int GameOverCountToShowCrossPromo;
    public int GameOverCountToFetchCrossPromo;
    public int AwardedVideoShowCount;
    public float InterstitialShowTime;

    private GameObject skateMover;
    private float interstitialTimerCounter = 0;
    private bool runInterstitial;
    private bool interstitialAvailableToShow;

    static GameManager m_instance = null;

    public static GameManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        if (m_instance != null && m_instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            m_instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public bool InterstitialAvailableToShow
    {
        get
        {
            return interstitialAvailableToShow;
        }
        set
        {
            interstitialAvailableToShow = value;
        }
    }

    public bool RunInterstitial
    {
        get
        {
            return runInterstitial;
        }
        // Any assignment, true or false, restarts the countdown and withdraws availability.
        set
        {
            runInterstitial = value;
            interstitialTimerCounter = 0;
            InterstitialAvailableToShow = false;
        }
    }

    void InitPlayServices()
    {
        // Activate and the log line run in the callback whether or not authentication succeeded.
        Social.localUser.Authenticate(success =>
        {
            PlayGamesPlatform.Activate();

            Debug.Log("local player authenticated succesfully");
        });
    }

    // Use this for initialization
    void Start()
    {
        AdRequest request = new AdRequest.Builder()
                .AddTestDevice("TEST_DEVICE_ID")
                .Build();

        Application.targetFrameRate = 60;

        InitPlayServices();
    }

    // Update is called once per frame
    void Update()
    {
        CountInterstitialTime();
    }


    public void ShowLeaderboards()
    {
        // When the user is not signed in yet, this authenticates first and shows the UI only on
        // success.
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    Debug.LogWarning("Could not authenticate on a social platform (GPG or Game Center)");
                }
            });
        }
    }

    void CountInterstitialTime()
    {
        // Counting stops once an interstitial is available, so the counter keeps its value until
        // RunInterstitial is assigned again.
        if (RunInterstitial && SavesManager.Instance.AdsRemoved==0 && !InterstitialAvailableToShow)
        {
            interstitialTimerCounter += Time.deltaTime;

            if (interstitialTimerCounter >= InterstitialShowTime)
            {
                InterstitialAvailableToShow = true;
            }
        }
    }

    public void isGdpr(bool optin)
    {
        HeyzapAdsController.GDPROptInAndOut(optin);
    }

    public void GdprWindowShown(string shownFlag)
    {
        // The flag arrives as a string, and only the exact lowercase "true" counts as shown.
        SavesManager.Instance.GdprWindowShown = shownFlag == "true";
    }

    public void squareIsReady(string parameter)
    {

    }

    public void interstitielDidClose(bool isClose)
    {

    }

    public void interstitielDidFailToLoad(string parameter)
    {
    }


	public void FacebookLike(){
		StartCoroutine ("OpenFacebook");
	}

	public void InstagramFollow(){
		StartCoroutine ("OpenInstagram");
	}

	/// <summary>
	/// Tries the app link first. If the app opens, this application pauses during the one-second
	/// wait and leftApp becomes true, so the web page is skipped; otherwise the browser address is
	/// opened.
	/// </summary>
	IEnumerator OpenFacebook(){
		leftApp = false;
		Application.OpenURL ("fb://page/000000000000000");
		yield return new WaitForSeconds (1);

		if (leftApp) {
			leftApp = false;
		} else {
			Application.OpenURL ("https://www.facebook.com/examplestudio");
		}
	}

	IEnumerator OpenInstagram(){
		leftApp = false;
		Application.OpenURL ("instagram://user?username=examplestudio");
		yield return new WaitForSeconds (1);
		if (leftApp) {
			leftApp = false;
		} else {
			Application.OpenURL ("https://www.instagram.com/examplestudio");
		}
	}

	/// <summary>
	/// Set by every pause callback. The opening coroutines clear it before they try the app link.
	/// </summary>
	bool leftApp = false;
	void OnApplicationPause ()
	{
		leftApp = true;
	}

}
