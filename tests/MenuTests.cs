/*
 * Drives the main menu and the level selection screen through Run commands, including "key"
 * presses. The tests check which panels are shown, the ad and store lines in the log, and what
 * PlayerPrefs hold. Both classes derive from HostTest, so each test starts on a freshly started
 * host, where MyMainMenu clicks work at once.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : HostTest
{
    [Fact]
    public void OpeningRunsTimeAgainAndAsksForABanner()
    {
        Play(0);
        // Pausing first leaves the time scale at 0, so the menu itself must set it back to 1.
        Run("click LevelManager.onPause", "click LevelManager.OnMainMenu");
        Assert.NotNull(Find<MyMainMenu>());
        Assert.Equal(1, Time.timeScale);
        // Two banner requests are expected: one from the menu shown at start and one from
        // returning to it.
        Assert.Equal(2, Count("Ads: banner"));
        Assert.True(Shown("RemoveAdsButton"));
    }

    [Fact]
    public void PlayShowsAnInterstitialThenLevelSelection()
    {
        Run("click MyMainMenu.OnPlay");
        Assert.Contains("Ads: interstitial", Logged);
        Assert.NotNull(Find<LevelSelectionManager>());
    }

    [Fact]
    public void RemovedAdsHideTheButtonAndEveryAd()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        // Walks through play, back, exit and Escape, the steps that otherwise show ads.
        Run("click MyMainMenu.OnPlay", "click LevelSelectionManager.Back", "click MyMainMenu.OnExit", "key Escape");
        Assert.False(Shown("RemoveAdsButton"));
        // Count counts matches across the whole log, so only one "Ads:" line is allowed over the
        // start and all four steps.
        Assert.Equal(1, Count("Ads:"));
        Assert.True(Shown("ExitPanel"));
    }

    [Fact]
    public void ExitPanelAsksBeforeQuitting()
    {
        // Escape on the main menu shows an interstitial and the exit panel.
        Run("key Escape");
        Assert.Contains("Ads: interstitial", Logged);
        Assert.True(Shown("ExitPanel"));
        Run("click MyMainMenu.OnNo");
        Assert.Contains("Game Exit Navigation, No Button Pressed", Logged);
        Assert.False(Shown("ExitPanel"));
        Run("click MyMainMenu.OnExit", "click MyMainMenu.OnYes");
        Assert.Contains("Game Exit Navigation, Yes Button Pressed", Logged);
        // Yes ends play, which shows as Application.isPlaying turning false.
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void MoreAppsOpensTheStorePageFromBothMenus()
    {
        Run("click MyMainMenu.OnMoreApps", "click MyMainMenu.OnPlay", "click LevelSelectionManager.OnMoreApps");
        // One store page opening from each menu makes exactly two.
        Assert.Equal(2, Count("OpenURL https://play.google.com/store/apps/developer"));
    }
}

public class LevelSelectionTests : HostTest
{
    /// <summary>
    /// Clicks Play on the main menu and returns the selection screen that it opens.
    /// </summary>
    LevelSelectionManager Open()
    {
        Run("click MyMainMenu.OnPlay");
        return Find<LevelSelectionManager>();
    }

    [Fact]
    public void OpeningUnlocksUpToTheSavedLevelAndSelectsLevelZero()
    {
        PlayerPrefs.SetInt("unlocklevel", 2);
        // LevelToLoad is preset to 7 to prove that opening the screen resets the selection to 0.
        PlayerPrefs.SetInt("LevelToLoad", 7);
        var selection = Open();
        // unlocklevel is an inclusive index: with 2, controllers 0 to 2 ([..3]) must be unlocked
        // and the rest locked, by both the lock image and the flag.
        Assert.All(selection.controller[..3], c => Assert.False(c.lockImage.enabled || c.islock));
        Assert.All(selection.controller[3..], c => Assert.True(c.lockImage.enabled && c.islock));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelToLoad"));
    }

    [Fact]
    public void ClickingALevelMovesTheHighlight()
    {
        var selection = Open();
        Run("click LevelSelectionManager.OnLevelClick 3");
        Assert.False(selection.controller[0].selectionImage.gameObject.activeSelf);
        Assert.True(selection.controller[3].selectionImage.gameObject.activeSelf);
        // The click stores the chosen index as LevelToLoad.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelToLoad"));
    }

    [Fact]
    public void ArrowsStepWithinZeroToFourAndHideAtTheEnds()
    {
        Open();
        // Five steps from 0 stop at 4, where the next arrow hides; five steps back stop at 0,
        // where the previous arrow hides.
        for (int i = 0; i < 5; i++) Run("click LevelSelectionManager.ArrowNext");
        Assert.Equal(4, PlayerPrefs.GetInt("LevelToLoad"));
        Assert.False(Shown("NextArrow"));
        Assert.True(Shown("PreviousArrow"));
        for (int i = 0; i < 5; i++) Run("click LevelSelectionManager.ArrowPrev");
        Assert.Equal(0, PlayerPrefs.GetInt("LevelToLoad"));
        Assert.False(Shown("PreviousArrow"));
        Assert.True(Shown("NextArrow"));
    }

    [Fact]
    public void NextLoadsGameplayBehindTheSpinningLoadingPanel()
    {
        var selection = Open();
        Run("click LevelSelectionManager.Next");
        Assert.True(Shown("LoadingPanel"));
        // The loading bar has already turned before any wait, while the level itself appears only
        // after 0.2 s.
        Assert.NotEqual(0, selection.barimage.transform.eulerAngles.z);
        Assert.Null(Find<LevelManager>());
        Run("wait 0.2");
        Assert.NotNull(Find<LevelManager>());
        // From the level, OnNext returns to selection, and its OnNext loads the level again.
        Run("click LevelManager.OnNext", "click LevelSelectionManager.OnNext");
        Assert.NotNull(Find<LevelManager>());
    }

    [Fact]
    public void ALockedLevelShowsTheLockedPanelUntilOk()
    {
        Open();
        // On fresh prefs level 1 is locked, so choosing it and going on shows the locked panel and
        // loads no level.
        Run("click LevelSelectionManager.OnLevelClick 1", "click LevelSelectionManager.Next", "click LevelSelectionManager.OnNext");
        Assert.True(Shown("LevelLockedPanel"));
        Assert.Null(Find<LevelManager>());
        Run("click LevelSelectionManager.OnOK");
        Assert.False(Shown("LevelLockedPanel"));
    }

    [Fact]
    public void BackReturnsToTheMainMenu()
    {
        Open();
        // Back and OnBack must both return to the main menu.
        Run("click LevelSelectionManager.Back");
        Assert.NotNull(Find<MyMainMenu>());
        Open();
        Run("click LevelSelectionManager.OnBack");
        Assert.NotNull(Find<MyMainMenu>());
    }
}
