/*
 * Counts two reward texts up one after the other and then adds their sum to the saved cash total.
 * GoForReward stores both targets and starts ObjReward, which raises count1 until it reaches the
 * first target and then starts TimeReward. TimeReward raises count2 the same way and then calls
 * goForTotatCash. count1 and count2 are zeroed only in Start, so a second GoForReward call counts
 * on from where the first one stopped.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;




public class CashManager : MonoBehaviour
{

	public Text objReward;
	public Text timeReward;
	public int objRewardCashCount;
	public int timeRewardCashCount;
	public int count1;
	public int count2;
	public GameObject totalReward;
	public Text totalRewardAmount;
	int previousCash;


	void Start(){
	
		count1 = 0;
		count2 = 0;
	}

	public void GoForReward(int objC, int timeC){

		objRewardCashCount = objC;
		timeRewardCashCount = timeC;

		StartCoroutine ("ObjReward");
	}

	IEnumerator ObjReward(){

		while (true) {
			
			// A wait this short still lasts a frame, so the text rises 25 per frame and stops at the
			// target.
			yield return new WaitForSeconds (0.0000001f);
	
			count1 = Mathf.Min(count1 + 25, objRewardCashCount);

			objReward.text = "$ " + count1;

			if (count1 >= objRewardCashCount) {

				StartCoroutine ("TimeReward");
				 // Stopping this coroutine by name ends it, so the loop does not run again after
				 // the yield.
				 StopCoroutine ("ObjReward");
				yield return null;
			}

		}

	}

	IEnumerator TimeReward(){

		while (true) {

			yield return new WaitForSeconds (0.0005f);

			// Steps of 5 are clamped to the target, so a target of 12 shows 5, then 10, then 12.
			count2 = Mathf.Min(count2+ 5, timeRewardCashCount);

			timeReward.text = "$ " + count2;

			if (count2 >= timeRewardCashCount) {

				goForTotatCash ();

			
				StopCoroutine ("TimeReward");
				yield return null;
			}

		}


	}

	public void goForTotatCash(){
		totalRewardAmount.text = ""+ (count1 + count2);

		previousCash = PlayerPrefs.GetInt("PlayerCash",0);
		Debug.Log(previousCash);
		// Adds both final counts to the stored total, which defaults to 0. For example, a saved
		// 100 plus counts of 250 and 40 saves 390.
		previousCash = previousCash + count1 + count2;
		PlayerPrefs.SetInt("PlayerCash", previousCash);
		PlayerPrefs.Save();
		totalReward.SetActive (true);

	}

}
