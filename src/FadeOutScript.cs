/*
 * Fades a full-screen texture from clear to opaque after a delay, once enabled at scene start or
 * through FadeEnable. When the texture is opaque and the fade sound has stopped, it loads
 * nextLevel, or the level given by the SwordHand inventory when continueController is set, and
 * otherwise quits the application.
 */
using UnityEngine;

public class FadeOutScript : MonoBehaviour
{
	public Texture fadeTexture;
	public float fadeTime = 0.2f;	
	public AudioClip fadeSound;
	public float fadeBegin = 4.0f;
	public bool fadeEnabled = false;
	public string nextLevel = "";
	public bool continueController = false;
	float alphaFadeValue = 0f;
	
	public void Start()
	{
		if(fadeEnabled == true)
		{
			PlayFadeSound();
		}
	}
	
	public void OnGUI()
	{
		if(fadeEnabled == true)
		{
			if(fadeBegin <= 0)
			{			
				// The alpha rises by Time.deltaTime * fadeTime per call once fadeBegin has been
				// counted down to zero.
				alphaFadeValue += Mathf.Clamp01(Time.deltaTime * fadeTime);
			} else {
				fadeBegin -= Mathf.Clamp01(Time.deltaTime);
			}
			
			float alpha = alphaFadeValue;
			Color c = GUI.color;			
			c.a = alpha;
			GUI.color = c;	
						
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
			
			// Both conditions must hold, so the level change waits for the fade sound even after
			// the screen is fully covered.
			if(alphaFadeValue >= 1 && !this.audio.isPlaying)
			{
				// Get the current Sword Hand to set the previous level
				GameObject swordHand = GameObject.Find("SwordHand");
				
				if(nextLevel != "")
				{
					// Both messages are sent before LoadLevel, while loadedLevelName still names
					// the scene being left.
					swordHand.SendMessage("SetNextLevel", nextLevel);
					swordHand.SendMessage("SetPrevLevel", Application.loadedLevelName);
					
					Application.LoadLevel(nextLevel);
				} else if(continueController == true) {
					Application.LoadLevel((swordHand.GetComponent(typeof(InventoryScript)) as InventoryScript).GetNextLevel());
				} else {
					Application.Quit();
				}
			}
		}
	}
	
	public void PlayFadeSound()
	{
		this.audio.clip = fadeSound;
		this.audio.Play();
	}
	
	/// <summary>
	/// Starts the fade from outside, for example when FinalBossControllerScript sends "FadeEnable".
	/// </summary>
	public void FadeEnable()
	{
		fadeEnabled = true;
		
		PlayFadeSound();
	}
}
