// One test for each thing the game offers, played through the scene as the player plays it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Heyzap;
using RalvoTo.Plugins.Social;
using RalvoTo.Plugins.Utils;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class FeatureTests : Play
{
    [Fact]
    public void RunStartsOnFirstTouch()
    {
        Game.Step(1);
        Assert.Equal(SkateMoveState.Descending, Scene.Skate.skateMoveState);
        Assert.False(Scene.Skate.gameObject.activeSelf);
        StartRun();
        Assert.Equal(SkateMoveState.Ascending, Scene.Skate.skateMoveState);
        Assert.Equal(4f, Scene.Levels.GetChild(5).position.y, 3);
        Assert.False(Over);
    }

    [Fact]
    public void FlipLandsAndNoReleaseEndsRun()
    {
        StartRun();
        Flip(150);
        Assert.True(Land());
        Flip(125);
        Assert.True(Land());
        Assert.False(Land());
        Assert.False(Scene.Skate.skateMoveBody.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Scene.Ramps.GetComponentInChildren<MeshCollider>().enabled);
    }

    [Fact]
    public void ScorePaysLoopsOnLandings()
    {
        PlayerPrefs.SetInt("SoundIsOn", 0);
        StartRun();
        Flip(150, 1);
        Assert.Equal("+2", Scene.InGame.scoreText.text);
        Assert.True(Land());
        Flip(125, 1);
        Assert.Equal("+2", Scene.InGame.scoreText.text);
        Assert.True(Land());
        Game.Step(1);
        Assert.Equal("", Scene.InGame.scoreText.text);
        Assert.Equal("4", Scene.InGame.globalScoreText.text);
        Assert.False(Scene.InGame.GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain(Scene.Skate.skateMoveBody.GetComponents<AudioSource>(), audio => audio.isPlaying);
        Assert.False(Land());
        Assert.Equal(4, SavesManager.Instance.HighScore);
        Assert.Equal("4", Scene.GameOver.latestScoreText.text);
        Assert.Equal("4", Scene.GameOver.bestScoreText.text);
    }

    [Fact]
    public void RampsMoveOnAndLevelRises()
    {
        StartRun();
        for (int flip = 0; flip < 4; flip++)
        {
            Flip(150);
            Assert.True(Land());
        }
        Assert.Equal(-16f, Scene.Ramps.transform.position.z, 2);
        Assert.Equal(1, Scene.Ramps.CurrentHeightIndex);
        foreach (Transform ramp in Scene.Ramps.transform)
            Assert.Single(ramp.Cast<Transform>(), tile => tile.GetChild(1).gameObject.activeSelf);
        Assert.Equal(16f, Scene.Ramps.transform.GetChild(0).localPosition.z, 2);
        Assert.Equal(-16f, Scene.Skate.skateRamp.transform.GetChild(0).localPosition.z, 2);
    }

    [Fact]
    public void SkatePicksUpCrystal()
    {
        StartRun();
        Transform pool = Scene.Ramps.GetComponentInChildren<PathController>().crystalsPool.transform;
        GameObject crystal = Object.Instantiate(pool.GetChild(0).gameObject, Scene.Levels.GetChild(0).GetChild(1).position, Quaternion.identity);
        int crystals = SavesManager.Instance.TotalCrystalsCount;
        Flip(150);
        Assert.True(Land());
        Assert.True(crystal == null);
        Assert.Equal(crystals + 1, SavesManager.Instance.TotalCrystalsCount);
        Assert.Equal(crystals + 1 + " x", Scene.InGame.totalCrystalsCountText.text);
        Assert.False(Land());
        Game.Step(0.1f);
        Assert.Equal(SavesManager.Instance.TotalCrystalsCount + " x", Scene.GameOver.totalCrystalsCountText.text);
    }

    [Fact]
    public void ThemeChangesAfterJumps()
    {
        ColorTheme first = Scene.Themes.themes[Scene.Themes.curThemeIndex];
        Assert.Equal(first.branchTopColor, Scene.Themes.branchTopMaterial.color);
        Assert.Equal(first.gradientTopColor, RenderSettings.fogColor);
        Assert.Equal(first.gradientBottomColor, Scene.Background.bottomMaterial.color);
        StartRun();
        for (int flip = 0; flip < 3; flip++)
        {
            Flip(150);
            Assert.True(Land());
        }
        Game.Step(1.1f);
        ColorTheme next = Scene.Themes.themes[Scene.Themes.curThemeIndex];
        Assert.NotSame(first, next);
        Assert.Equal(next.gradientTopColor, Scene.Background.topMaterial.color);
    }

    [Fact]
    public void TutorialHintsHoldTheSkate()
    {
        Sessions(0);
        StartRun();
        Game.Step(0.6f);
        Transform hints = Scene.InGame.TutorialObject, body = Scene.Skate.skateMoveBody.transform;
        Assert.True(hints.GetChild(0).gameObject.activeSelf);
        Vector3 at = body.position;
        Game.Step(2);
        Assert.True(Vector3.Distance(at, body.position) < 0.05f);
        Game.Touch(true);
        Game.Step(0.2f);
        Assert.False(hints.GetChild(0).gameObject.activeSelf);
        Assert.True(Vector3.Distance(at, body.position) > 0.05f);
        for (int frame = 0; frame < 300 && !hints.GetChild(1).gameObject.activeSelf; frame++) Game.Step(Game.FrameStep);
        at = body.position;
        Game.Step(2);
        Assert.True(Vector3.Distance(at, body.position) < 0.05f);
        Game.Touch(false);
        Game.Step(0.1f);
        Assert.False(hints.GetChild(1).gameObject.activeSelf);
        Assert.True(Land());
    }

    [Fact]
    public void GameOverScreenButtons()
    {
        Crash();
        Assert.Equal("0", Scene.GameOver.bestScoreText.text);
        Assert.True(Game.Click("OnClickSound"));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundIsOn", 1));
        Assert.Equal("sound off", Scene.GameOver.soundImage.sprite.name);
        Assert.False(Game.Click("OnClickFacebookLike"));
        Assert.True(Game.Click("OnClickSettings"));
        Assert.Contains("[open] " + Scene.GameOver.rateUsUrl, Said(() => Game.Click("OnClickRate")));
        Assert.Contains("Could not authenticate", Said(() => Game.Click("OnClickLeaderboard")));
        string links = Said(() => { Game.Click("OnClickFacebookLike"); Game.Click("OnClickInstagramLike"); Game.Step(1.1f); });
        Assert.Contains("no app for fb://", links);
        Assert.Contains("[open] https://www.instagram.com/", links);
        int crystals = SavesManager.Instance.TotalCrystalsCount;
        Game.Click("OnClickShare");
        Game.Click("OnClickShare");
        Assert.Equal(crystals + 1, SavesManager.Instance.TotalCrystalsCount);
        Game game = Scene;
        Restart();
        Assert.NotSame(game, Scene);
        Assert.Equal(Constants.GameSessionCountConst + 1, SavesManager.Instance.TotalGameSessionsCount);
        Crash();
        Assert.True(Game.Click("OnClickStore"));
        Assert.False(Over);
        Assert.Contains("StoreScreen", Game.Status());
        Assert.True(Game.Click("NavigateToNextScreen"));
        Assert.True(Over);
        Restart();
    }

    [Fact]
    public void ReviveRestartsFromLastRamp()
    {
        Crash();
        Assert.Contains("RevivePanel", Game.Status());
        Assert.True(Game.Click("OnClickRevive"));
        Assert.False(Over);
        Assert.True(Scene.InGame.gameObject.activeSelf);
        Assert.Equal(SkateMoveState.Descending, Scene.Skate.skateMoveState);
        Assert.True(Land());
        Assert.False(Land());
        Assert.DoesNotContain("RevivePanel", Game.Status());
    }

    [Fact]
    public void GiftAndCrystalVideoGrantCrystals()
    {
        int number = SavesManager.Instance.FirstGameOverNumber;
        Assert.InRange(number, 2, 3);
        for (int gameOver = 1; gameOver < number; gameOver++)
        {
            Crash();
            Assert.DoesNotContain("GiftOffer", Game.Status());
            Restart();
        }
        Crash();
        int crystals = SavesManager.Instance.TotalCrystalsCount;
        Assert.True(Game.Click("OnlClickGift", "1"));
        Assert.Equal(crystals + 30, SavesManager.Instance.TotalCrystalsCount);
        Assert.Equal(24, SavesManager.Instance.NextAwardCrystalCount);
        Assert.Equal("+30", Scene.GameOver.RewardValueText.text);
        for (int gameOver = number; gameOver < 4; gameOver++)
        {
            Restart();
            Crash();
        }
        Assert.True(Game.Click("OnClickRevive"));
        Assert.True(Land());
        Assert.False(Land());
        crystals = SavesManager.Instance.TotalCrystalsCount;
        Assert.True(Game.Click("OnClickCrystalRewards"));
        Assert.Equal(crystals + 24, SavesManager.Instance.TotalCrystalsCount);
    }

    [Fact]
    public void RandomSkateUnlocks()
    {
        SavesManager.Instance.TotalCrystalsCount = 31;
        Crash();
        int crystals = SavesManager.Instance.TotalCrystalsCount;
        Assert.True(Game.Click("OnClickUnlockRandomSkate"));
        Assert.Equal(crystals, SavesManager.Instance.TotalCrystalsCount);
        Game.Step(1.6f);
        int skate = SavesManager.Instance.CurrentSkateIndex;
        Assert.InRange(skate, 3, 7);
        Assert.Equal(1, PlayerPrefs.GetInt("skateunlocked_" + skate));
        Assert.Equal(crystals - 30, SavesManager.Instance.TotalCrystalsCount);
        Assert.True(Scene.Skate.skateFlipBody.transform.GetChild(0).GetChild(skate).gameObject.activeSelf);
        Assert.DoesNotContain("RandomSkateReveal", Game.Status());
    }

    [Fact]
    public void RemoveAdsNeedsPayment()
    {
        Crash();
        Assert.Contains("Purchase failed", Said(() => Game.Click("OnClickNoAds")));
        Game.Click("OnClickRestore");
        Assert.Equal(0, SavesManager.Instance.AdsRemoved);
        Store.AnswerPaid();
        Assert.Contains("banner hidden", Said(() => Game.Click("OnClickNoAds")));
        Assert.Equal(1, SavesManager.Instance.AdsRemoved);
        Assert.False(Game.Click("OnClickNoAds"));
        Assert.False(Game.Click("OnClickRestore"));
    }

    [Fact]
    public void CrossPromotionAfterReviveOffer()
    {
        PlayerPrefs.SetInt("FirstGameOverNumber", 4);
        for (int gameOver = 1; gameOver < 3; gameOver++)
        {
            Crash();
            Restart();
        }
        Crash();
        Assert.Contains("RevivePanel", Game.Status());
        Assert.Contains("showPromotion", Said(() => Game.Click("OnClickHideRevive")));
    }

    [Fact]
    public void GdprWindowHoldsButtons()
    {
        Crash();
        Game.Click("OnClickSettings");
        Assert.True(Game.Click("OnClickShowGdPrWindow"));
        Game.Click("OnClickSound");
        Assert.Equal(1, PlayerPrefs.GetInt("SoundIsOn", 1));
        Assert.True(Game.Click("isGdpr", "false"));
        Assert.False(HeyzapAds.GdprConsent);
        Assert.True(Game.Click("GdprWindowShown"));
        Assert.DoesNotContain("GdprWindow", Game.Status());
        Game.Click("OnClickSound");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundIsOn", 1));
    }

    [Fact]
    public void PerfectLabelIsLocalised()
    {
        Assert.Equal("Perfect", Scene.InGame.perfectScoreText.text);
        StartRun();
        Flip(150, 1);
        Assert.StartsWith("Perfect \n 2X", Scene.InGame.perfectScoreText.text);
    }

    [Fact]
    public void NotchMovesGridItem()
    {
        Transform grid = Scene.Grid;
#if UNITY_IOS
        Assert.Equal(4, grid.childCount);
        Assert.False(grid.GetChild(0).gameObject.activeSelf);
        Assert.Equal(-40f, grid.GetChild(3).position.y, 3);
        Assert.True(grid.GetChild(3).gameObject.activeSelf);
#else
        Assert.Equal(3, grid.childCount);
        Assert.True(grid.GetChild(0).gameObject.activeSelf);
#endif
    }

    [Fact]
    public void ChallengeRewardPaysWholePositiveCoins()
    {
        var placed = (HeyplayController)typeof(SingletonInstance<HeyplayController>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.True(placed != null);
        var claimed = new List<int>();
        placed.CoinsRewardClaimed += claimed.Add;
        foreach (object coins in new object[] { 5, "7", "abc", "0", "-3", "2.5" })
            placed.gameObject.SendMessage("OnRewardClaimed", new Dictionary<string, object> { { "AwardCoins", coins } });
        placed.gameObject.SendMessage("OnRewardClaimed", new Dictionary<string, object>());
        Assert.Equal(new[] { 5, 7 }, claimed);
    }

    [Fact]
    public void SavesSurviveNewStart()
    {
        StartRun();
        Flip(150, 1);
        Land();
        Assert.False(Land());
        SavesManager.Instance.TotalCrystalsCount = 9;
        PlayerPrefs.SetInt("NumOfCrystals", 4);
        Start();
        Assert.Equal(2, SavesManager.Instance.HighScore);
        Assert.Equal(2, SavesManager.Instance.LatestScore);
        Assert.Equal(9, SavesManager.Instance.TotalCrystalsCount);
        Assert.Equal(1, SavesManager.Instance.GameOverCount);
        Assert.Equal("4", Scene.General.numOfCrystalsText.text);
        Assert.Equal(0, SavesManager.Instance.CurrentScore);
        Assert.False(SavesManager.Instance.ReviveShown);
    }
}
