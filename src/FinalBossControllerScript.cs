/*
 * Runs the final boss encounter by reacting to messages from other objects. At start it finds the
 * boss, player, SwordHand inventory and music objects, reads the ending type and keeps only the
 * matching antagonist. Activate reveals the boss and switches to the battle theme; Alternate opens
 * the alternate door. Countdown starts a skip timer that, on expiry, forces the bad ending through
 * skipController; Beaten instead fades out through outroController. Both endings destroy this
 * controller.
 */
using UnityEngine;

public class FinalBossControllerScript : MonoBehaviour {
	
	public float skipTimeout = 30.0f;
	public GameObject outroController;
	public GameObject skipController;
	
	private GameObject BossObject;
	private GameObject PlayerObject;
	private GameObject InventoryObject;
	private string endingType;
	private GameObject finalTheme;
	private GameObject theme;
	private bool timing = false;
	
	public void Start () {
		BossObject = GameObject.Find("Boss");
		PlayerObject = GameObject.Find("Player");
		InventoryObject = GameObject.Find("SwordHand");
		
		// Start needs a SwordHand object with an InventoryScript in the scene; without one, this
		// line throws.
		endingType = (InventoryObject.GetComponent(typeof(InventoryScript)) as InventoryScript).GetEndingType();
		finalTheme = GameObject.Find("BattleTheme");
		theme = GameObject.Find("Theme");
		
		HandleEnding();
	}
	
	public void Update () {
		if(timing == true)
		{
			// The skipTimeout > 0 guard makes the expiry branch run only once, even though timing
			// stays true.
			if(skipTimeout > 0)
			{
				skipTimeout -= Time.deltaTime;
			
				if(skipTimeout <= 0)
				{
					// Freezes the player, starts the skip fade-out, stops the normal theme,
					// signals "BadEnding" and removes this controller.
					PlayerObject.SendMessage("Freeze");
					skipController.SendMessage("FadeEnable");
					if(theme != null)
					{
						Destroy(theme);
					}
					var swordHand = GameObject.Find("SwordHand");
					swordHand.SendMessage("BadEnding");
					
					Destroy(gameObject);
				}
			}
		}
	}
	
	public void HandleEnding() {
		// Only the exact string "alternate" keeps the alternate antagonist; any other ending type
		// destroys it.
		if(endingType == "alternate")
		{
			var endingBoss = GameObject.Find("AntagonistGood");
			// "DoNotSend" is delivered before the object is destroyed, while its scripts can still
			// receive it.
			endingBoss.SendMessage("DoNotSend");
			Destroy(endingBoss);
			
			var altBoss = GameObject.Find("AntagonistAlternate");
			altBoss.SendMessage("Appear");
		} else {
			var altBoss = GameObject.Find("AntagonistAlternate");
			Destroy(altBoss);
		}
	}
	
	public void Activate()
	{
		// Clearing timing here stops any running skip countdown, so activating the boss cancels
		// the bad ending.
		timing = false;
		var DialogText = GameObject.Find("DialogText");
		if(DialogText != null)
		{
			DialogText.guiText.text = "";
		}
		
		if(BossObject != null)
		{
			BossObject.SendMessage("Appear");
		}
		if(theme != null)
		{
			Destroy(theme);
		}
		if(finalTheme != null)
		{
			finalTheme.SendMessage("PlaySound");
		}
	}
	
	public void Countdown()
	{		
		timing = true;
	}

	public void Alternate()
	{
		var DialogText = GameObject.Find("DialogText");
		if(DialogText != null)
		{
			DialogText.guiText.text = "";
		}
		if(theme != null)
		{
			Destroy(theme);
		}
		
		var IOF = GameObject.Find("IlluminatiDoorFinal");
		IOF.SendMessage("Appear");
	}
	
	public void Beaten(){
		PlayerObject.SendMessage("Freeze");
		outroController.SendMessage("FadeEnable");
		if(finalTheme != null)
		{
			Destroy(finalTheme);
		}
		Destroy(gameObject);
	}
}
