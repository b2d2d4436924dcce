/*
 * Freezes the player and sends FadeEnable to the object named by outro when the door is taken,
 * unless this door is named IlluminatiDoorFinal.
 */
using UnityEngine;

[System.Serializable]
public class DoorExitScript : MonoBehaviour 
{
    public string outro = "OutroControllerA";
    
	public virtual void Start() 
	{}
	
	public virtual void Update() 
	{}
	
	public virtual void TakeItem()
	{
		if (gameObject.name != "IlluminatiDoorFinal") 
		    OpenDoor();
	}
	
	public virtual void OpenDoor()
	{
	   GameObject plrObj = GameObject.Find("Player");
	   plrObj.gameObject.SendMessageUpwards("Freeze");
	   GameObject.Find(outro).SendMessage("FadeEnable");
	}
}
