using UnityEngine;

/// <summary>
/// Shows and hides the gameplay panels: one control panel at a time for the player's form, and
/// the reward, pause, fail, complete, warning and rating panels over them.
/// </summary>
public class UiManager : MonoBehaviour
{
    public enum UiStates { wolfControls, heliControls, wolfTurret, reward, pauseOnly, nothing }

    public GameObject wolfControls, heliControls, wolfTurretControls, pauseOnlyControls;
    // Must be the object named "RewardedVideoPanel": RewardedVideoManger.CompleteReward finds it
    // by that name to hide it.
    public GameObject rewardPanel;
    public GameObject levelStartPanel, pausePanel, failPanel, completePanel, planeWarningPanel;
    public GameObject enjoyingPanel, ratePanel, feedbackPanel;
    public GameObject wolfJoyStick;
    public FadeInOut fade;
    public string gamePlaySceneName, mainMenuSceneName, levelSelectionSceneName;
    public string rateUsURL;

    /// <summary>
    /// Shows that state's controls and hides the others; nothing also hides the reward panel. The
    /// reward panel opens over the controls and leaves them as they are.
    /// </summary>
    public void ChangeUiState(UiStates state)
    {
        if (state == UiStates.reward)
        {
            rewardPanel.SetActive(true);
            return;
        }
        wolfControls.SetActive(state == UiStates.wolfControls);
        heliControls.SetActive(state == UiStates.heliControls);
        wolfTurretControls.SetActive(state == UiStates.wolfTurret);
        pauseOnlyControls.SetActive(state == UiStates.pauseOnly);
        if (state == UiStates.nothing)
        {
            rewardPanel.SetActive(false);
        }
    }

    public void FailPannel()
    {
        failPanel.SetActive(true);
    }

    public void CompletePannel()
    {
        completePanel.SetActive(true);
    }

    public void OnPausePannel()
    {
        pausePanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void OnResume()
    {
        pausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void OnRestart()
    {
        Application.LoadLevel(gamePlaySceneName);
    }

    public void MainMenu()
    {
        Application.LoadLevel(mainMenuSceneName);
    }

    public void onLevelSelection()
    {
        Application.LoadLevel(levelSelectionSceneName);
    }

    public void onOK()
    {
        levelStartPanel.SetActive(false);
    }

    public void planewarning()
    {
        planeWarningPanel.SetActive(true);
        Invoke("planewarningOFF", 3);
    }

    public void planewarningOFF()
    {
        planeWarningPanel.SetActive(false);
    }

    public void OnEnjoyingYes()
    {
        enjoyingPanel.SetActive(false);
        ratePanel.SetActive(true);
    }

    public void OnRateUs()
    {
        Application.OpenURL(rateUsURL);
        ratePanel.SetActive(false);
    }

    public void OnRatingNoThanks()
    {
        ratePanel.SetActive(false);
    }

    public void OnEnjoyingNoThanks()
    {
        enjoyingPanel.SetActive(false);
        feedbackPanel.SetActive(true);
    }

    public void OnFeedbackNoThanks()
    {
        feedbackPanel.SetActive(false);
    }

    public void StartFade()
    {
        fade.StartFade();
    }
}
