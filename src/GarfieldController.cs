using UnityEngine;

// The character's controller: InGame sets its flags; the running gameplay is not part of this project.
public class GarfieldController : MonoBehaviour 
{
	public static GameObject myAudio;
	public static bool buttonJump;
	public static bool buttonSlide;
	public static bool buttonDive;
	public static bool buttonTube;
	public static bool buttonSwing;
	public static int currentButton;
	
	private void Awake()
	{
		myAudio = gameObject;
	}
}
