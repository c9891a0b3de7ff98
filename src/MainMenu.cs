using UnityEngine;

// The main menu's settings that the level screens read and set; the menu screen is not part of this project.
public class MainMenu : MonoBehaviour 
{
	public static int levelNumber;
	public static string levelName;
	//first level still locked
	public static int lockedLevel = 2;
	public static float screenScale = 1;
	public static bool bringPlay;
	public static bool bringBonus;
	public static string selBonusPanel;
	//set by the main menu's crack check
	public static bool isCracked;
}
