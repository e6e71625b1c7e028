/*
 * Runs the main menu around the PlayerPrefs flag "RemoveAds". When the flag equals 1, the
 * remove-ads button is hidden and no ads are shown. Otherwise Start shows a banner, and the play,
 * exit and Escape actions show an interstitial first. Escape or the exit button opens the exit
 * panel, whose yes and no buttons log an analytics event and then quit or close the panel.
 */
using UnityEngine;
using GameConsolidated;


public class MyMainMenu : MonoBehaviour
{
    public string levelSelectionSceneName;
    public GameObject exitPannel;
    public GameObject removeAdsButton;

    void Awake()
    {

    }

    void Start()
    {
		Time.timeScale = 1;
        // GetInt without a default returns 0 for a missing key, so ads show until the flag is set
        // to 1.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            removeAdsButton.SetActive(false);
        }
        if (PlayerPrefs.GetInt("RemoveAds") != 1)
        {
            ConsoliAds.Instance.ShowBanner(0);
        }
    }


    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (PlayerPrefs.GetInt("RemoveAds") != 1)
            {
                ConsoliAds.Instance.ShowInterstitial(0);
            }
            exitPannel.SetActive(true);
        }
        // Checked every frame so the button disappears as soon as the flag is set while the menu
        // is open.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            removeAdsButton.SetActive(false);
        }


    }

    public void OnPlay()
    {


        if (PlayerPrefs.GetInt("RemoveAds") != 1)
        {
            ConsoliAds.Instance.ShowInterstitial(0);
        }
        Application.LoadLevel(levelSelectionSceneName);
    }

    public void OnMoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Games+Syronix");
    }

    public void OnExit()
    {
        if (PlayerPrefs.GetInt("RemoveAds") != 1)
        {
            ConsoliAds.Instance.ShowInterstitial(0);
        }

        exitPannel.SetActive(true);


    }

    public void OnYes()
    {
        GA_Analytics.LogEvent("Game Exit Navigation", "Yes Button Pressed", 0);
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }

    public void OnNo()
    {
        GA_Analytics.LogEvent("Game Exit Navigation", "No Button Pressed", 0);
        exitPannel.SetActive(false);
    }
}
