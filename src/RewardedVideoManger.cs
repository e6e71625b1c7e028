/*
 * Links ConsoliAds rewarded videos to the revive flow. IsLoaded says whether a video may be
 * offered, Show plays it and marks it used, and the completion event resumes time, hides the panel
 * and resets the player through the LevelManager. The static instance is set in Start, so callers
 * before then find it null.
 */
using UnityEngine;
using ConsoliDLL;

using UnityEngine.UI;

public class RewardedVideoManger : MonoBehaviour
{
    
    
    public static RewardedVideoManger instance;
    private LevelManager levelmanager;

     public GameObject Player;
     public GameObject RewardPanel;
     public bool RVshown;

    private void OnEnable()
    {
    	 ConsoliAds.onRewardedVideoAdCompletedEvent += CompleteReward;
   
    }

    // A scene load destroys this instance; its handler goes with it, so a later video revives
    // only the new scene's player.
    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= CompleteReward;
    }
    void Start()
    {
    	RVshown = false;
        instance = this;
        levelmanager = FindObjectOfType(typeof(LevelManager)) as LevelManager;
    }

   
    void Update()
    {
       
        
    }
    public bool IsLoaded()
    {
    	Debug.Log("Check Load");
    	// Once Show has run, no further video is offered until Start runs again.
    	if(RVshown == false)
    		return ConsoliAds.Instance.IsRewardedVideoAvailable (ConsoliAds.AdSpace.Game);
    	else
    		return false;
       
    }

    public void ShowPanel()
    {
        RewardPanel.SetActive(true);
        // Paused until CompleteReward or OnNo sets the time scale back to 1.
        Time.timeScale = 0;
    }
    public void Show()
    {
         
        ConsoliAds.Instance.ShowRewardedVideo (ConsoliAds.AdSpace.Game);
        Debug.Log("reward ad");
         RVshown = true;
                
    }
    public void CompleteReward()
    {
        Time.timeScale = 1;
        Debug.Log("Complete Reward start");
         // GameObject.Find only finds active objects, so this relies on the panel still being
         // shown.
         GameObject.Find("RewardedVideoPanel").SetActive(false);
        Debug.Log("Complete Reward Complete");
        levelmanager.playerHealth.reset();
         
        // Unsubscribing after the first completion stops a later completion from reviving again.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= CompleteReward;
    }
    public void OnNo()
    {
        RewardPanel.SetActive(false); 
        Time.timeScale = 1;
    }
}
