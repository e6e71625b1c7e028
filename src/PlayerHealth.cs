/*
 * Tracks a player's armor and health, mirrors them on two UI fill bars, and on reaching zero
 * health either offers a rewarded-video revive or fails the level. Start records the starting
 * amounts as the totals that TakeDamage divides by and reset restores, so it must run before
 * either.
 */
using UnityEngine;
using UnityEngine.UI;
using ConsoliDLL;



public class PlayerHealth : MonoBehaviour {
	private LevelManager levelmanager;

		public Image healthBar;
		public Image armorBar;

		public float healthAmount;
		public float armorAmount;
		public float totalHealth;
		public float totalArmor;

		public float damageToDone;

		public bool isdead;


	void Start () {
		

			levelmanager = FindObjectOfType(typeof(LevelManager)) as LevelManager;

			totalArmor = armorAmount ;

			totalHealth = healthAmount; 

		
		}
	public float TakeDamage(float damageAmount)
	{


			if (!isdead)
		{
			

			damageToDone = damageAmount;

			// While any armor remains, damage is halved and that same half comes off both armor
			// and health; 20 damage with 10 armor takes 10 from each.
			if (armorAmount > 0) {
				damageToDone = damageAmount * 0.5f;

				armorAmount = armorAmount-damageToDone;
				armorAmount = armorAmount > 0 ? armorAmount :0;
				armorBar.fillAmount  = (armorAmount / totalArmor);
			}
			if (healthAmount > 0) {
					
					healthAmount = healthAmount - damageToDone; 
					healthAmount = healthAmount > 0 ? healthAmount :0;
					healthBar.fillAmount = (healthAmount / totalHealth);

					// The clamp above makes exactly zero the death test.
					if(healthAmount ==0)
				{
					isdead = true;
						// With a video ready, the reward UI shows and time stops after two
						// seconds; otherwise the level fails at once.
						if(RewardedVideoManger.instance.IsLoaded()){
							Invoke("stopTimeOnDeath", 2f);
						
						levelmanager.uimanager.ChangeUiState(UiManager.UiStates.reward);
						}else{
						levelmanager.levelFail();
						}
							Debug.Log ("Dead");

					}

			}
				return healthAmount;

		}
			// A dead player takes no damage, and the unchanged health is returned.
			return healthAmount ;

	}

	 public void stopTimeOnDeath(){

		Time.timeScale =0;
		
	}

	public void reset()
	{
		healthAmount = totalHealth;
		armorAmount = totalArmor;
		healthBar.fillAmount = 1;
		armorBar.fillAmount = 1;

		// Restores the wolf's own life value and re-enables its movement and input so the revived
		// player can act again.
		levelmanager.wolf.GetComponent<MalbersAnimations.Animal> ().life = totalHealth;

		levelmanager.wolf.GetComponent<MalbersAnimations.Animal> ().enabled = true;
		levelmanager.wolf.GetComponent<MalbersAnimations.MalbersInput> ().enabled = true;
		levelmanager.wolf.GetComponent<MalbersAnimations.Animal> ().resetdeath ();

		isdead = false;

	}
}
