/*
 * Hides level-specific scenery when a scene opens by disabling the renderers of named objects and
 * their direct children. For some levels it instead moves the player to a fixed spawn point,
 * chosen by the "PrevLevel" value in PlayerPrefs. It then plays an optional sound, freezes the
 * player, and OnGUI fades a full-screen texture from opaque to clear after a delay, unfreezing the
 * player when the fade starts. Start saves the inspector values that InitializeFade restores, so
 * the fade can be replayed, but only after Start has run; before that the saved values are still
 * 0.
 */
using UnityEngine;

public class FadeInScript : MonoBehaviour
{
	public Texture fadeTexture;
	public float fadeTime = 0.2f;	
	public AudioClip fadeSound;
	public float fadeBegin = 4.0f;
	public string level = "";
	float alphaFadeValue = 1f;
	float origFadeTime;
	float origFadeBegin;
	bool fading = true;
	
	public void Start()
	{
		origFadeTime = fadeTime;
		origFadeBegin = fadeBegin;
		InitializeFade();
	}
	
	/// <summary>
	/// Resets the fade state from the values saved in Start, so each call restarts the fade from
	/// full opacity with the full delay.
	/// </summary>
	public void InitializeFade()
	{
		fadeTime = origFadeTime;
		fadeBegin = origFadeBegin;
		alphaFadeValue = 1f;
		fading = true;
	
		if(level == "Castle")
		{
			GameObject floor2 = GameObject.Find("castle_flr_2");
			floor2.renderer.enabled = false;
			// Iterating a Transform visits only its direct children, so deeper descendants keep
			// their renderers enabled.
			foreach (Transform child2 in floor2.transform) 
			{
				if(child2.renderer != null)
				{
					child2.renderer.enabled = false;
				}
			}
			
			GameObject floor1 = GameObject.Find("castle_flr_1");
			floor1.renderer.enabled = false;
			foreach (Transform child3 in floor1.transform) 
			{
				if(child3.renderer != null)
				{
					child3.renderer.enabled = false;
				}
			}
						
			GameObject floor0 = GameObject.Find("castle_flr_0");
			floor0.renderer.enabled = false;
			foreach (Transform child4 in floor0.transform) 
			{
				if(child4.renderer != null)
				{
					child4.renderer.enabled = false;
				}
			}
		} else if(level == "Labyrinth") {
			GameObject Extra = GameObject.Find("labyrinth_1b");
			Extra.renderer.enabled = false;
			foreach (Transform child2 in Extra.transform) 
			{
				if(child2.renderer != null)
				{
					child2.renderer.enabled = false;
				}
			}
		} else if(level == "Church") {
			GameObject Extra = GameObject.Find("church_bottom");
			Extra.renderer.enabled = false;
			foreach (Transform child2 in Extra.transform) 
			{
				if(child2.renderer != null)
				{
					child2.renderer.enabled = false;
				}
			}			
		} else if(level == "Tower") {
			GameObject tower3 = GameObject.Find("tower_3");
			tower3.renderer.enabled = false;
			foreach (Transform child2 in tower3.transform) 
			{
				if(child2.renderer != null)
				{
					child2.renderer.enabled = false;
				}
			}
			
			GameObject tower4 = GameObject.Find("tower_4");
			tower4.renderer.enabled = false;
			foreach (Transform child3 in tower4.transform) 
			{
				if(child3.renderer != null)
				{
					child3.renderer.enabled = false;
				}
			}
			
			GameObject tower5 = GameObject.Find("tower_5");
			tower5.renderer.enabled = false;
			foreach (Transform child4 in tower5.transform) 
			{
				if(child4.renderer != null)
				{
					child4.renderer.enabled = false;
				}
			}
			
			GameObject tower6 = GameObject.Find("tower_6");
			tower6.renderer.enabled = false;
			foreach (Transform child5 in tower6.transform) 
			{
				if(child5.renderer != null)
				{
					child5.renderer.enabled = false;
				}
			}
		} else if(level == "Promontory"){
			GameObject.Find("SwordHand").SendMessage("AlternateEnding");
		} else if(level == "StationIsland"){
			// Only a player arriving from "SunkenShip" is moved; otherwise the scene's own start
			// position is kept.
			if(PlayerPrefs.GetString("PrevLevel") == "SunkenShip")
			{
				GameObject Player = GameObject.Find("Player");
				float x = 162.2039f;
				float y = 43.77822f;
				float z = 244.7159f;
				
				Vector3 pos = Player.transform.position;
           		// Sets the position one axis at a time, reading it back after each write; the end
           		// result is the player at (x, y, z).
           		pos.x = x;
           		Player.transform.position = pos;
           		Vector3 pos2 = Player.transform.position;
           		pos2.y = y;
           		Player.transform.position = pos2;
           		Vector3 pos3 = Player.transform.position;
           		pos3.z = z;
           		Player.transform.position = pos3;
           		
           		// Keeps the current pitch and roll and replaces only the yaw, here with 180
           		// degrees.
           		Vector3 targetAngles = Player.transform.rotation.eulerAngles;
				targetAngles.y = 180;
				Player.transform.rotation = Quaternion.Euler(targetAngles);  
				
				(Player.GetComponent(typeof(FPSWalker)) as FPSWalker).PutInWater();
			}
		} else if(level == "Plains"){
			if(PlayerPrefs.GetString("PrevLevel") == "Mall")
			{
				GameObject Player = GameObject.Find("Player");
				float x = 65.32419f;
				float y = 61.82812f;
				float z = 224.9432f;
				
				Vector3 pos = Player.transform.position;
           		pos.x = x;
           		Player.transform.position = pos;
           		Vector3 pos2 = Player.transform.position;
           		pos2.y = y;
           		Player.transform.position = pos2;
           		Vector3 pos3 = Player.transform.position;
           		pos3.z = z;
           		Player.transform.position = pos3;
           		
           		Vector3 targetAngles = Player.transform.rotation.eulerAngles;
				targetAngles.y = 135;
				Player.transform.rotation = Quaternion.Euler(targetAngles);  
			}
		}
		// The AudioSource on this object plays only when a clip is assigned.
		if(fadeSound != null)
		{
			audio.clip = fadeSound;
			audio.Play();
		}
		GameObject player = GameObject.Find("Player");
		// The player stays frozen until OnGUI sends "Unfreeze" once the delay has run out.
		player.SendMessage("Freeze");
	}
		
	public void OnGUI()
	{
		if(fading == true)
		{
			// Phase one counts fadeBegin down in seconds, with each step capped at 1; phase two
			// lowers the alpha by Time.deltaTime * fadeTime per call. For example, with fadeTime
			// 0.2 and one call per frame, the alpha drops about 0.2 per second, so the fade lasts
			// about five seconds.
			if(fadeBegin <= 0)
			{		
				// The alpha is still exactly 1 only on the first call after the delay ends,
				// because it is lowered straight after this check, so "Unfreeze" is sent once per
				// fade.
				if(alphaFadeValue == 1)
				{
					GameObject Player = GameObject.Find("Player");
					Player.SendMessage("Unfreeze");
				}
				
				alphaFadeValue -= Mathf.Clamp01(Time.deltaTime * fadeTime);
			} else {
				fadeBegin -= Mathf.Clamp01(Time.deltaTime);
			}

			float alpha = alphaFadeValue;
			Color c = GUI.color;			
			c.a = alpha;
			GUI.color = c;	
						
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
			
			// The overlay keeps being drawn at alpha 0 or below until the fade sound has finished;
			// only then does drawing stop.
			if(alphaFadeValue <= 0 && !this.audio.isPlaying)
			{
				fading = false;
			}
		}
	}
}
