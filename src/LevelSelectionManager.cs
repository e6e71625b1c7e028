/*
 * Drives a level-selection screen. Start unlocks entries in controller up to the saved
 * "unlocklevel" index, and the chosen level index is kept in PlayerPrefs under "LevelToLoad" for
 * later scenes to read. The arrow buttons step that index within 0 to 4 and toggle arrow
 * visibility, while OnLevelClick sets it directly and moves the highlight. Next and OnNext check
 * the chosen entry's lock flag and then load the car-selection scene, load the gameplay scene, or
 * show the locked panel. When Next starts an asynchronous load, Update spins the bar image and
 * lets the scene activate once loading reaches 0.9 progress.
 */
using UnityEngine;
using GameConsolidated;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionManager : MonoBehaviour
{
    [System.Serializable]
    public class levelcontrol
    {
        public bool islock;

        public Image selectionImage;

        public Image lockImage;
    }
    public levelcontrol[] controller;
    /// <summary>
    /// Index of the currently highlighted entry, kept so the next click can hide its selection
    /// image.
    /// </summary>
    int previous;

    int unlockcounter;
    public GameObject removeAdsButton;
    public bool isCarSelection;
    public string gamePlaySceneName;
    public string carSelectionSceneName;
    public GameObject nextArrow, previousArrow, loadingPanel, levelLockedPanel, anchorMid, anchorLeft, anchorright, achorNextRight, anchorNegLeft;
    public GameObject[] levels;
    public Sprite[] levelsSelectedSprites;

    public Sprite[] levelDefaultSprites;
    int counter;
    int count;
    AsyncOperation asyncLoad;
    public Image barimage;
    void Start()
    {
		Time.timeScale = 1;
        // Resets the chosen level to 0 each time the screen opens, so a choice from an earlier
        // visit is not reused.
        PlayerPrefs.SetInt("LevelToLoad", 0);
        unlockcounter = PlayerPrefs.GetInt("unlocklevel", 0);
        Debug.Log(unlockcounter);
        // The bound is inclusive: a saved value of 2 unlocks entries 0, 1 and 2, and entry 0 is
        // unlocked even when nothing is saved.
        for (int i = 0; i <= unlockcounter; i++)
        {
            controller[i].islock = false;
            controller[i].lockImage.enabled = false;
        }
    }

    public void ArrowNext()
    {
        // count stays within 0 to 4. At 3 a press moves it to 4 and hides the next arrow, and at 4
        // a press does nothing.
        if (count < 4)
        {
            count += 1;
            previousArrow.SetActive(true);
            PlayerPrefs.SetInt("LevelToLoad", count);
            Debug.Log("Count Value in Next  " + count);
            if (count == 4)
            {
                nextArrow.SetActive(false);
            }
        }

    }
    public void ArrowPrev()
    {
        // Mirrors ArrowNext: the previous arrow is hidden once count reaches 0.
        if (count > 0)
        {
            nextArrow.SetActive(true);
            count -= 1;
            PlayerPrefs.SetInt("LevelToLoad", count);
            Debug.Log("Count Value in Prev  " + count);
            if (count == 0)
            {
                previousArrow.SetActive(false);
            }  
        }

    }
    
    public void Next()
    {
        // The chosen index is read from PlayerPrefs rather than from count, so both arrow steps
        // and direct clicks are honoured.
        if (!controller[PlayerPrefs.GetInt("LevelToLoad", 0)].islock)
        {
            Debug.Log("load the level : " + PlayerPrefs.GetInt("LevelToLoad", 0));

            if (isCarSelection)
            {
                Application.LoadLevel(carSelectionSceneName);
            }
            else
            {
                loadingPanel.SetActive(true);
                asyncLoad = Application.LoadLevelAsync(gamePlaySceneName);
                // Activation is held back so the loading panel stays visible, and Update releases
                // it later.
                asyncLoad.allowSceneActivation = false;
            }
        }
        else
        {
            levelLockedPanel.SetActive(true);
        }
    }
    void Update()
    {
        if (asyncLoad != null)
        {
            // Rotates the bar 10 degrees each frame, which works as a spinner while the load runs.
            barimage.gameObject.transform.Rotate(0, 0, -10);
            // While activation is disabled, Unity stops progress at 0.9 and isDone stays false, so
            // reaching 0.9 means the scene is ready to activate.
            if (!asyncLoad.isDone && asyncLoad.progress == 0.9f)
            {
                asyncLoad.allowSceneActivation = true;
            }
        }
    }
    public void Back()
    {
        Application.LoadLevel("MainMenu");
    }

    public void OnLevelClick(int levelno)
    {
        counter = 1;
        Debug.Log(previous);
        // previous starts at 0, so the first click hides the highlight on entry 0.
        controller[previous].selectionImage.gameObject.SetActive(false);
        Debug.Log(levelno);
        controller[levelno].selectionImage.gameObject.SetActive(true);

        PlayerPrefs.SetInt("LevelToLoad", levelno);
        previous = levelno;
    }

    public void OnBack()
    {
        counter = 0;
        Application.LoadLevel("MainMenu");
    }

    public void OnMoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Games+Syronix");
    }

    public void OnNext()
    {
        if (!controller[PlayerPrefs.GetInt("LevelToLoad", 0)].islock)
        {
            Debug.Log("load the level : " + PlayerPrefs.GetInt("LevelToLoad", 0));

            if (isCarSelection)
            {
                Application.LoadLevel(carSelectionSceneName);
            }
            else
            {
                loadingPanel.SetActive(true);

                // Unlike Next, this loads the gameplay scene synchronously instead of handing off
                // to Update.
                Application.LoadLevel(gamePlaySceneName);
            }
        }
        else
        {
            levelLockedPanel.SetActive(true);
        }
    }


    /// <summary>
    /// Dismisses the panel that is shown when a locked level is chosen.
    /// </summary>
    public void OnOK()
    {
        levelLockedPanel.SetActive(false);

    }

}
