// The rules the game rests on, related cases grouped.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Landing = SkateMover.SkateLandingType;

/// <summary>
/// Each test starts from the Play constructor: a fresh game on its own saves file, the promotion
/// count reset, the random seed fixed, and enough sessions played that the tutorial is over.
/// </summary>
public class RuleTests : Play
{
    /// <summary>A new scene 1 whose game-over screen is shown, as the skate's gameOverEvent shows it.</summary>
    static void ShowGameOver()
    {
        // Reloading scene 1 before each showing gives a new game-over screen, so the loops below
        // can call this repeatedly and count each call as one game over.
        Host.LoadScene(1);
        Scene.GameOver.gameObject.SetActive(true);
        Game.Step(Game.FrameStep);
    }

    /// <summary>
    /// activeInHierarchy rather than activeSelf, so a panel counts as shown only when it and every
    /// parent are active.
    /// </summary>
    static bool Up(GameObject panel) => panel.activeInHierarchy;

    [Fact]
    public void LandingWindowDecidesTheRun()
    {
        var landings = new List<Landing>();
        StartRun();
        // The listener is added after the run starts, so only landings of the flips below are
        // recorded, in order.
        Scene.Skate.landingEvent.AddListener(landings.Add);
        Flip(150);
        Assert.True(Land());
        Flip(125);
        Transform board = Scene.Skate.skateFlipBody.transform;
        Quaternion released = board.localRotation, landed = released;
        // Keeps stepping while the board still rises after release, at most 120 frames, with
        // landed taken after each step.
        for (int frame = 0; frame < 120 && Scene.Skate.skateMoveState == SkateMoveState.Ascending; frame++, landed = board.localRotation)
            Game.Step(Game.FrameStep);
        // Between release and the end of the rise, the board must turn a further 30 to 32 degrees
        // on its own.
        Assert.InRange(Quaternion.Angle(released, landed), 30f, 32f);
        Assert.True(Land());
        // A 150 degree flip lands Perfect and a 125 degree flip lands Normal.
        Assert.Equal(new[] { Landing.Perfect, Landing.Normal }, landings);
        Flip(100);
        // Releasing at 100 degrees, too short, ends the run; 205 degrees below, too far, ends it
        // as well.
        Assert.False(Land());
        Restart();
        StartRun();
        Flip(205);
        Assert.False(Land());
    }

    [Fact]
    public void ScoreRules()
    {
        InGameUI ui = Scene.InGame;
        ui.OnGameStart();
        // Eight mixed landings, Count among them, must add up to 20 on the global score text.
        foreach (Landing landing in new[] { Landing.Count, Landing.Perfect, Landing.Count, Landing.Count, Landing.Perfect, Landing.Perfect, Landing.Normal, Landing.Perfect })
            ui.OnAddScore(landing);
        Assert.Equal("20", ui.globalScoreText.text);
        ui.OnResetScore();
        ui.OnAddScore(Landing.Normal);
        // The test expects the saved current score to still read 20 after the reset and a Normal
        // landing.
        Assert.Equal(20, SavesManager.Instance.CurrentScore);
        ui.SaveScores();
        ui.score = 3;
        ui.SaveScores();
        // Saving 3 after 20 makes 3 the latest score while the high score keeps 20, so a lower
        // score never lowers it.
        Assert.Equal(3, SavesManager.Instance.LatestScore);
        Assert.Equal(20, SavesManager.Instance.HighScore);
    }

    [Fact]
    public void RecycledRampShowsOneWeightedPlatform()
    {
        RampsObjectMover ramps = Scene.Ramps;
        for (int i = 0; i < 8; i++) ramps.UpdateHeightIndex();
        // Eight calls leave the height index at 5.
        Assert.Equal(5, ramps.CurrentHeightIndex);
        Transform ramp = ramps.transform.GetChild(1);
        MethodInfo randomize = typeof(RampsObjectMover).GetMethod("RandomizePlatforms", BindingFlags.Instance | BindingFlags.NonPublic);
        var drawn = new List<int>();
        for (int i = 0; i < 400; i++)
        {
            randomize.Invoke(ramps, new object[] { ramp });
            // Single throws unless exactly one tile has its second child active, so each draw must
            // show exactly one platform; its sibling index is recorded.
            drawn.Add(ramp.Cast<Transform>().Single(tile => tile.GetChild(1).gameObject.activeSelf).GetSiblingIndex());
        }
        // Draws are checked in consecutive pairs, each pair expected to match.
        for (int i = 0; i < drawn.Count; i += 2) Assert.Equal(drawn[i], drawn[i + 1]);
        // At height 5, tile 5 must come up more than three times as often as tile 0.
        Assert.True(drawn.Count(t => t == 5) > 3 * drawn.Count(t => t == 0));
    }

    [Fact]
    public void PathsRunBetweenHeightLevels()
    {
        StartRun();
        PathController path = Scene.Ramps.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<PathController>();
        Transform Level(int index, int point) => Scene.Levels.GetChild(index).GetChild(point);
        // Two identical calls give different starts: the first begins at level 0, point 1, the
        // second at level 1, point 1.
        Assert.Equal(Level(0, 1).position, path.GetUpdatetPath(1, 3)[0]);
        Vector3[] points = path.GetUpdatetPath(1, 3);
        Assert.Equal(Level(1, 1).position, points[0]);
        Assert.Equal(Level(3, 0).position, points[11]);

        // The private array is read once by reflection; later checks see changes through the same
        // array object.
        Transform[] ends = Field<Transform[]>(path, "pathTransforms");
        Transform first = ends[0], last = ends[11];
        // Height 5 leaves the start transform as it was.
        path.UpdatePathHeight(5, true);
        Assert.Same(first, ends[0]);
        path.UpdatePathHeight(2, true);
        // Height 2 moves both ends: the start to level 2, point 1, the end to level 2, point 0.
        Assert.Same(Level(2, 1), ends[0]);
        Assert.Same(Level(2, 0), ends[11]);
        // With -1, true puts back the original start and false the original end, each leaving the
        // other as it is.
        path.UpdatePathHeight(-1, true);
        Assert.Same(first, ends[0]);
        Assert.Same(Level(2, 0), ends[11]);
        path.UpdatePathHeight(-1, false);
        Assert.Same(last, ends[11]);
        // The falling path is exactly the positions of the first four path transforms.
        Assert.Equal(ends.Take(4).Select(end => end.position), path.GetFallingPath(0));
        Assert.Equal(ends[0].position, path.GetRampPath(0)[6]);
    }

    [Fact]
    public void WeightedDrawsFollowWeights()
    {
        var weights = new Dictionary<string, int> { { "never", 0 }, { "one", 1 }, { "three", 3 } };
        // A new randomizer per draw; with weights 0, 1 and 3, zero never appears and three must
        // come about three times as often as one.
        var drawn = Enumerable.Range(0, 4000).Select(_ => WeightedRandomizer.From(weights).TakeOne()).ToList();
        Assert.DoesNotContain("never", drawn);
        Assert.InRange(drawn.Count(d => d == "three") / (double)drawn.Count(d => d == "one"), 2.6, 3.4);
    }

    [Fact]
    public void ThemeChangesEveryFewJumpsToAnother()
    {
        ColorThemeController themes = Scene.Themes;
        int current = themes.curThemeIndex;
        for (int jump = 0; jump < 3; jump++) themes.OnBallJump();
        Game.Step(1.1f);
        // The first three jumps leave the theme unchanged even after 1.1 seconds.
        Assert.Equal(current, themes.curThemeIndex);
        for (int round = 0; round < 10; round++)
        {
            current = themes.curThemeIndex;
            for (int jump = 0; jump < 3; jump++) themes.OnBallJump();
            Game.Step(0.5f);
            // Halfway, 0.5 seconds in, the material already differs from the old theme's colour.
            Assert.NotEqual(themes.themes[current].branchTopColor, themes.branchTopMaterial.color);
            Game.Step(0.6f);
            Assert.NotEqual(current, themes.curThemeIndex);
            // After 1.1 seconds in all, the index has moved to another theme and the colour
            // matches it.
            Assert.Equal(themes.themes[themes.curThemeIndex].branchTopColor, themes.branchTopMaterial.color);
        }
    }

    [Fact]
    public void GiftsAndVideosComeOnTheirGameOversAndShrink()
    {
        // With the first game over set to 2, gifts must come on game overs 2, 5 and 10 and crystal
        // videos on 4 and 9.
        PlayerPrefs.SetInt("FirstGameOverNumber", 2);
        var gifts = new List<int>();
        var videos = new List<int>();
        for (int gameOver = 1; gameOver <= 10; gameOver++)
        {
            ShowGameOver();
            if (Up(Scene.GameOver.GiftObject.transform.GetChild(1).gameObject)) gifts.Add(gameOver);
            if (Up(Scene.GameOver.CrystalRewardUi)) videos.Add(gameOver);
        }
        Assert.Equal(new[] { 2, 5, 10 }, gifts);
        Assert.Equal(new[] { 4, 9 }, videos);

        int crystals = SavesManager.Instance.TotalCrystalsCount;
        Scene.GameOver.OnlClickGift(0);
        // Claiming with 0 adds no crystals.
        Assert.Equal(crystals, SavesManager.Instance.TotalCrystalsCount);
        var sizes = new List<int>();
        for (int gift = 0; gift < 7; gift++)
        {
            sizes.Add(SavesManager.Instance.NextAwardCrystalCount);
            Scene.GameOver.OnlClickGift(1);
        }
        // Each claim with 1 shrinks the next award by 6 from 30 down to 6, then it stays at 3.
        Assert.Equal(new[] { 30, 24, 18, 12, 6, 3, 3 }, sizes);
        Assert.Equal(crystals + sizes.Sum(), SavesManager.Instance.TotalCrystalsCount);
    }

    [Fact]
    public void ReviveOfferedNearHighScoreOnceARun()
    {
        SavesManager.Instance.HighScore = 20;
        SavesManager.Instance.CurrentScore = 14;
        ShowGameOver();
        // With a high score of 20, a score of 14 brings no revive offer but 15 does.
        Assert.False(Up(Scene.GameOver.ReviveUiObject));
        SavesManager.Instance.CurrentScore = 15;
        ShowGameOver();
        Assert.True(Up(Scene.GameOver.ReviveUiObject));
        Game.Step(4.1f);
        // The offer goes away on its own within 4.1 seconds and is not shown again on the next
        // game over.
        Assert.False(Up(Scene.GameOver.ReviveUiObject));
        ShowGameOver();
        Assert.False(Up(Scene.GameOver.ReviveUiObject));
        Restart();
        Crash();
        Assert.False(Up(Scene.GameOver.ReviveUiObject));
        // A restarted run that scores 0 gets no revive offer, and sharing prints that score.
        Assert.Contains("I scored 0 points", Said(() => Game.Click("OnClickShare")));
    }

    [Fact]
    public void InterstitialInsteadOfCrystalVideo()
    {
        SavesManager.Instance.HighScore = 100;
        SavesManager.Instance.FirstGameOverAppeared = 1;
        GameManager.Instance.InterstitialShowTime = 1;
        GameManager.Instance.RunInterstitial = true;
        // With the interstitial time set to 1, stepping 1.1 seconds lets it pass before the game
        // over.
        Game.Step(1.1f);
        SavesManager.Instance.GameOverCount = 3;
        Assert.Contains("[ads] interstitial", Said(ShowGameOver));
        // The interstitial takes the place of the crystal video on game over 3, and after a
        // restart none is available.
        Assert.False(Up(Scene.GameOver.CrystalRewardUi));
        Restart();
        Assert.False(GameManager.Instance.InterstitialAvailableToShow);
    }

    [Fact]
    public void CrossPromotionOnItsCountOncePerRun()
    {
        SavesManager.Instance.HighScore = 100;
        SavesManager.Instance.SessionGameOverCounter = 2;
        Assert.Contains("showPromotion", Said(ShowGameOver));
        // A promotion on a session game-over count of 2 resets that count to 0; setting 2 again in
        // the same run shows none.
        Assert.Equal(0, SavesManager.Instance.SessionGameOverCounter);
        SavesManager.Instance.SessionGameOverCounter = 2;
        Assert.DoesNotContain("showPromotion", Said(ShowGameOver));
    }

    [Fact]
    public void GdprWindowHoldsEveryButton()
    {
        SavesManager.Instance.TotalCrystalsCount = 100;
        SavesManager.Instance.GameOverCount = 3;
        ShowGameOver();
        Scene.GameOver.OnClickShowGdPrWindow();
        Game game = Scene;
        string status = Game.Status();
        string said = Said(() =>
        {
            foreach (string handler in new[] { "OnClickRestart", "OnClickRate", "OnClickSound", "OnClickNoAds", "OnClickRestore", "OnClickSettings", "OnClickStore",
                                               "OnClickRevive", "OnClickHideRevive", "OnClickCrystalRewards", "OnClickFacebookLike", "OnClickInstagramLike", "OnClickUnlockRandomSkate" })
                Scene.GameOver.gameObject.SendMessage(handler);
            Scene.GameOver.OnlClickGift(1);
            Game.Step(1.1f);
        });
        Assert.Same(game, Scene);
        // With the GDPR window open, every button, a gift claim and 1.1 seconds must leave scene,
        // status, output, sound setting (default 1) and crystals as they were.
        Assert.Equal(status, Game.Status());
        Assert.Equal("", said);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundIsOn", 1));
        Assert.Equal(100, SavesManager.Instance.TotalCrystalsCount);
    }

    [Fact]
    public void RandomUnlockDrawsLockedSkatesAndChargesAtTheEnd()
    {
        // Skates 3 to 6 are passed to SetKeyToUnlock before the draw.
        for (int skate = 3; skate < 7; skate++) SavesManager.Instance.SetKeyToUnlock("skateunlocked_" + skate);
        SavesManager.Instance.TotalCrystalsCount = 40;
        ShowGameOver();
        Scene.GameOver.RandomRewardUiObj.SetActive(true);
        Game.Step(1);
        // After one second nothing is charged yet; by 1.6 seconds skate 7 is selected and 30 of
        // the 40 crystals are taken.
        Assert.Equal(40, SavesManager.Instance.TotalCrystalsCount);
        Game.Step(0.6f);
        Assert.Equal(7, SavesManager.Instance.CurrentSkateIndex);
        Assert.Equal(10, SavesManager.Instance.TotalCrystalsCount);
        Assert.Equal(0, SavesManager.Instance.AllSkatesAreUnlocked);
        Scene.GameOver.RandomRewardUiObj.SetActive(true);
        // Opening the panel again sets AllSkatesAreUnlocked to 1.
        Assert.Equal(1, SavesManager.Instance.AllSkatesAreUnlocked);
    }
}
