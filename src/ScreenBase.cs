/*
 * Base class for menu screens that hand off to another screen. NavigateToNextScreen hides this
 * object and activates nextScreen, which must be assigned. Subclasses override
 * ChangeMenuCoordsAfterBannerAd and fill the banner fields.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour
{
    [SerializeField]
    protected GameObject nextScreen;

    [SerializeField]
    protected GameObject previousScreen;
    
    protected bool bannerAdIsLoaded;

    public float bannerAdPArentPosY;
    protected float bannerAdPArentStartPosY;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    virtual protected void ChangeMenuCoordsAfterBannerAd()
    {

    }

    virtual public void NavigateToNextScreen()
    {
        this.gameObject.SetActive(false);
        nextScreen.SetActive(true);
    }
}
