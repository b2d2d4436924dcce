/*
 * Shows a list of text lines in textBox while a speech clip plays, moving to the next line after
 * timings[currentIndex] seconds. Speak starts it; Update calls Speak when waitTime runs out, if
 * immediately is set and the object is visible. OnGUI advances the lines and pauses along with the
 * player's time stop, and EndDialogue clears the text and can send Signal or destroy the object.
 */
using UnityEngine;

[System.Serializable]
public class DialogScript : MonoBehaviour 
{
	
    public bool hidden;
    public bool immediately = true;
    public bool killOnSpeechEnd;
    public AudioClip speech;
    public GUIText textBox;
    public string[] texts = new string[3];
    public float[] timings = new float[3];
    public float waitTime;
    public bool signal;
    private GameObject playerObject;
    private bool toggle;
    private int currentIndex;

    private double timeKeeper;
    /// <summary>
    /// Counts down while speaking. While it is positive, the clip is restarted whenever it is not
    /// playing, and a time-stop pause resets it to 1.
    /// </summary>
    private float delayTime = 10.0f;
    private GameObject billboard;
    private System.DateTime epochStart ;
    private bool veryFirstTime;	
	
	public virtual void Start()
	{
		veryFirstTime = true;
		epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		playerObject = GameObject.Find("Player");
		Transform billboardTrans = transform.Find("Plane");
		if (billboardTrans != null) billboard = billboardTrans.gameObject;
		if (hidden) Disappear();
	}
	
	public virtual void Update()
	{
		if (hidden);
		else {
			if (immediately) {
				// Only a positive starting waitTime triggers Speak here; with zero, Update never
				// starts the dialogue.
				if (waitTime > 0) {
			        waitTime-=Time.deltaTime;
					if (waitTime <= 0)
					    Speak();
				}
			}
		}
	}
	
	public virtual void Appear()
	{
		if (billboard != null)
		    billboard.renderer.enabled = true;
		else
		    renderer.enabled = true;
		
		collider.enabled = true;
		hidden = false;
	}
	
	public virtual void Disappear()
	{
		if (billboard != null)
		    billboard.renderer.enabled = false;
		else
		    renderer.enabled = false;
		collider.enabled = false;
		hidden = true;
	}
	
    public virtual void OnGUI()
    {
       if (toggle)
		{
		    if (((FPSWalker)playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped()) 
		    {
		    	if (audio.isPlaying) {
		    		audio.Pause();
		    		delayTime = 1.0f;
		    	}
		    } else 
		    {
		    if (!audio.isPlaying && delayTime > 0) {
		    	audio.clip = speech;
		    	audio.Play();
		    }
			if (veryFirstTime) {
			    // Line timing uses wall-clock UTC seconds rather than game time; the first
			    // unpaused call sets the starting point.
			    timeKeeper = ((System.DateTime.UtcNow - epochStart).TotalSeconds);
			    veryFirstTime = false;
			    }
			
			if (delayTime > 0 ) delayTime -= Time.deltaTime;
			
			double seconds = (System.DateTime.UtcNow - epochStart).TotalSeconds;
		
			// Advances at most one line per call; with timings {3, 4, 2}, the first line shows for
			// just over 3 seconds and the second for 4 more.
			if (seconds - timeKeeper > timings[currentIndex]) 
			{
				    timeKeeper = seconds;
				    currentIndex++;
			}
			
			// Each RET becomes a line break, and moving past the last text ends the dialogue.
			if (currentIndex < texts.Length) 
			    textBox.text = texts[currentIndex].Replace("RET", "\n");
			else
			    EndDialogue();
		 
		 // Holding K while the clip plays skips the rest.
		 if (audio.isPlaying && Input.GetKey(KeyCode.K)) 
		     EndDialogue();
		 }
		}
    }
    
    public virtual void Speak()
    {
    	if (!toggle) {
    		if (hidden) Appear();
    		toggle = true;
    		audio.clip = speech;
    		audio.Play();
    	}
    }
    
    /// <summary>
    /// Stops speaking without clearing the text, sending Signal or destroying the object.
    /// </summary>
    public virtual void ShutUp()
    {
    	toggle = false;
    	if (audio.isPlaying) audio.Stop();
    }
    
 	public virtual void EndDialogue() 
 	{
 	    audio.Stop();
		textBox.text = string.Empty;
		toggle = false;
		
		if (signal) gameObject.SendMessage("Signal");
		
		if (killOnSpeechEnd) 
		    GameObject.Destroy(gameObject);
 	}	
}
