/*
 * Exercises gameplay levels through the host by sending commands to Run: "click" with a class, a
 * method and an optional argument, or "wait" with a number of seconds. The tests then check the
 * LevelManager found in the scene, which named objects are shown, PlayerPrefs and the captured
 * log. Play and Complete from HostTest begin from the main menu and unlock the level first, so one
 * test can chain several levels. The base constructor restarts the host after deleting the prefs
 * file, so each test begins with no saved unlocks, cash or rating state.
 */
using UnityEngine;
using Xunit;

public class LevelTests : HostTest
{
    /// <summary>
    /// In every row the time is the cash value read as seconds and shown as minutes and unpadded
    /// seconds behind a space: 200 gives " 3:20", 300 gives " 5:0" and 540 gives " 9:0".
    /// </summary>
    [Theory]
    [InlineData(0, 200, " 3:20", 2)]
    [InlineData(1, 300, " 5:0", 4)]
    [InlineData(2, 450, " 7:30", 2)]
    [InlineData(3, 450, " 7:30", 3)]
    [InlineData(4, 500, " 8:20", 4)]
    [InlineData(5, 540, " 9:0", 5)]
    [InlineData(6, 540, " 9:0", 3)]
    [InlineData(7, 540, " 9:0", 5)]
    [InlineData(8, 540, " 9:0", 6)]
    [InlineData(9, 540, " 9:0", 6)]
    public void EachLevelSetsUpFromLevelToLoad(int index, int cash, string time, int killTarget)
    {
        var level = Play(index);
        // Compared as one tuple so that a failure shows all four values together.
        Assert.Equal((index, cash, time, killTarget), (level.currentlevel, level.levelCash, level.timeText.text, level.totalCount));
        Assert.Equal(GameObject.Find("WolfSpawn").transform.position, level.wolf.transform.position);
        Assert.True(level.wolf.activeSelf);
        // Only the level object at index may be active among the ten.
        for (int i = 0; i < 10; i++) Assert.Equal(i == index, level.gameLevels[i].activeSelf);
        Assert.Same(level.wolf.transform, level.vehicelCam.target);
        Assert.True(level.vehicelCam.gameObject.activeSelf);
        // The analytics line counts levels from 1, so index 0 logs "level 1 started".
        Assert.Contains("Analytics: level " + (index + 1) + " started", Logged);
    }

    [Fact]
    public void TheTutorialCrossStartsPlay()
    {
        var level = Play(0);
        Run("click LevelManager.onTutorailCross");
        Assert.False(level.tutorialImg.activeSelf);
        Assert.False(Shown("LevelStartPanel"));
        Assert.True(Shown("WolfControls"));
        // Once play starts the clock switches to two-digit fields, " 03:20", where before it
        // showed " 3:20".
        Assert.Equal((" 03:20", "Move to the portal opening"), (level.timeText.text, level.miniObjText.text));
        Run("wait 1");
        Assert.Contains("MiniObjective plays animation MiniObjective", Logged);
    }

    [Fact]
    public void TheCountdownFailsOnlyAfterShowingZero()
    {
        var level = Play(0);
        // After 1.05 s one second has been taken off, so 200 becomes 199 and the clock shows "
        // 03:19".
        Run("click LevelManager.HitOkay", "wait 1.05");
        Assert.Equal(" 03:19", level.timeText.text);
        // At 210.55 s in all the clock reads zero but the level has not failed; only the next
        // second sets timefail, and two seconds more bring the fail panel with time stopped.
        Run("wait 209.5");
        Assert.Equal(" 00:00", level.timeText.text);
        Assert.False(level.timefail);
        Run("wait 1");
        Assert.True(level.timefail);
        Run("wait 2");
        Assert.True(Shown("FailPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("plays sound LevelFail", Logged);
    }

    /// <summary>
    /// Thresholds are cumulative kill counts, one per wave, and each wave needs totalCount kills:
    /// level 2 has a target of 2, so kills 2, 4 and 6 open Portal2, Portal3 and the destination.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { 2 })]
    [InlineData(1, new[] { 4 })]
    [InlineData(2, new[] { 2, 4, 6 })]
    [InlineData(3, new[] { 3, 6 })]
    [InlineData(4, new[] { 4, 8 })]
    [InlineData(5, new[] { 5, 10 })]
    [InlineData(6, new[] { 3, 6, 9 })]
    [InlineData(7, new[] { 5, 10 })]
    [InlineData(8, new[] { 6, 12 })]
    [InlineData(9, new[] { 6, 12 })]
    public void KillsOpenTheNextPortalsThenTheDestination(int index, int[] thresholds)
    {
        var level = Play(index);
        Run("click LevelManager.HitOkay");
        // kills is declared with the wave counter, so it carries on across waves to match the
        // cumulative thresholds.
        for (int wave = 0, kills = 0; wave < thresholds.Length; wave++)
        {
            var opens = wave == thresholds.Length - 1 ? "Destination" : "Portal" + (wave + 2);
            for (; kills < thresholds[wave]; kills++)
            {
                // Checking before every kill proves that the target opens on the threshold kill
                // and not earlier.
                Assert.False(Shown(opens));
                Run("click LevelManager.enemyDeadCountCheck");
            }
            Assert.Equal("Kill " + level.totalCount + "/" + level.totalCount + " Enemies.", level.miniObjText.text);
            Assert.True(Shown(opens));
            // Half a second after a wave, the objective text moves on from the kill tally to the
            // next instruction.
            Run("wait 0.5");
            Assert.Equal(wave == thresholds.Length - 1 ? "Reach to the destination for task Completion." : "Move to the next portal opening.", level.miniObjText.text);
        }
    }

    [Fact]
    public void CompletingUnlocksTheNextLevelAndCountsTheCashReward()
    {
        // Seeding 1000 lets the reward be read as the rise in saved cash.
        PlayerPrefs.SetInt("PlayerCash", 1000);
        var level = Play(0);
        Run("click LevelManager.HitOkay", "click LevelManager.levelComplete");
        Assert.Equal(1, PlayerPrefs.GetInt("unlocklevel"));
        Assert.Contains("Analytics: level 1 complete", Logged);
        Assert.False(Shown("CompletePanel"));
        // The complete panel appears two seconds after levelComplete.
        Run("wait 2");
        Assert.True(Shown("CompletePanel"));
        Assert.Contains("plays sound LevelComplete", Logged);
        Assert.False(Shown("EnjoyingPanel"));
        Run("wait 5");
        // Cash gained minus the fixed 200 objective reward is the time reward, and it must equal
        // the seconds left: a gain of 350 would mean 150 for time.
        int cash = PlayerPrefs.GetInt("PlayerCash") - 1000, timeCash = cash - 200;
        Assert.Equal(("$ 200", "$ " + timeCash, "" + cash), (Find<CashManager>().objReward.text, Find<CashManager>().timeReward.text, Find<CashManager>().totalRewardAmount.text));
        Assert.Equal(level.timeAmount, timeCash);
        Assert.True(Shown("TotalReward"));
    }

    [Fact]
    public void UnlockingIsNeverLoweredNorRaisedPastTheLastLevel()
    {
        // Starting from 3, completing level 1 must not lower it to 2; Play(9) already raises it to
        // 9, so completing level 9 must not push it to 10.
        PlayerPrefs.SetInt("unlocklevel", 3);
        Complete(1);
        Assert.Equal(3, PlayerPrefs.GetInt("unlocklevel"));
        Complete(9);
        Assert.Equal(9, PlayerPrefs.GetInt("unlocklevel"));
    }

    [Fact]
    public void TheEnjoyingPanelOpensOnEverySecondCompletionUntilRated()
    {
        // Each Complete returns to the main menu first; the panel stays shut on the first
        // completion and opens on the second.
        Complete(0);
        Assert.False(Shown("EnjoyingPanel"));
        Complete(0);
        Assert.True(Shown("EnjoyingPanel"));
        // RateUS at 1 opens the panel on the next completion, as the next test relies on, so here
        // Rated alone keeps it shut.
        PlayerPrefs.SetInt("Rated", 1);
        PlayerPrefs.SetInt("RateUS", 1);
        Complete(0);
        Assert.False(Shown("EnjoyingPanel"));
    }

    [Fact]
    public void RatingPanelsLeadToTheStorePageOrAway()
    {
        // Setting RateUS to 1 before each Complete makes that completion open the enjoying panel,
        // so each branch below starts from it.
        PlayerPrefs.SetInt("RateUS", 1);
        Complete(0);
        Run("click LevelManager.OnEnjoyingYes");
        Assert.False(Shown("EnjoyingPanel"));
        Assert.True(Shown("RatePanel"));
        Run("click LevelManager.OnRateUsNoThanks");
        Assert.False(Shown("RatePanel"));

        PlayerPrefs.SetInt("RateUS", 1);
        Complete(0);
        Run("click LevelManager.OnEnjoyingRateUsNoThanks");
        Assert.False(Shown("EnjoyingPanel"));
        Assert.True(Shown("FeedbackPanel"));
        Run("click LevelManager.OnFeedbackRateUsNoThanks");
        Assert.False(Shown("FeedbackPanel"));

        PlayerPrefs.SetInt("RateUS", 1);
        Complete(0);
        // Yes and then RateUs close the rate panel, record Rated and open the store page.
        Run("click LevelManager.OnEnjoyingYes", "click LevelManager.OnRateUs");
        Assert.False(Shown("RatePanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
        Assert.Contains("OpenURL https://play.google.com/store", Logged);
    }

    [Fact]
    public void PauseHoldsTheCountdownAndTheMusicUntilResume()
    {
        var level = Play(0);
        Run("click LevelManager.HitOkay", "wait 2");
        // left is read after two seconds of play; five paused seconds must leave it unchanged,
        // with time scale 0 and the music stopped once.
        int left = level.timeAmount;
        Run("click LevelManager.onPause", "wait 5");
        Assert.True(Shown("PausePanel"));
        Assert.Equal((0f, left, 1), (Time.timeScale, level.timeAmount, Count("music stops")));
        Run("click LevelManager.OnResume");
        Assert.False(Shown("PausePanel"));
        // Resuming restores time scale 1, takes one second off at once and plays the music for the
        // second time in all.
        Assert.Equal((1f, left - 1, 2), (Time.timeScale, level.timeAmount, Count("music plays")));
    }

    [Fact]
    public void PanelsRestartOrLeaveTheLevel()
    {
        var level = Play(0);
        Run("click LevelManager.onRestart");
        // Restart builds a new LevelManager instead of resetting the old one, and shows the start
        // panel again.
        Assert.NotSame(level, Find<LevelManager>());
        Assert.True(Shown("LevelStartPanel"));
        // OnNext from the start panel leads back to level selection, whose OnNext loads the level
        // again before OnMainMenu leaves it.
        Run("click LevelManager.OnNext");
        Assert.NotNull(Find<LevelSelectionManager>());
        Run("click LevelSelectionManager.OnNext", "click LevelManager.OnMainMenu");
        Assert.NotNull(Find<MyMainMenu>());
    }
}
