// What each level offers, by level number 1 to 16 (index 0 unused); string.Empty where there is nothing.
public class LevelsClass 
{
	/// <summary>
	/// Every array here is indexed by level number with a filler at 0, so endless levels 17 and 18
	/// are out of range.
	/// </summary>
	public static string[] levelTexts =
	{
		string.Empty,
		"Run through the living room and learn to jump.",
		"Slide under the sofa and look for the first item.",
		"Dive past the toys left on the floor.",
		"The bathing robot is awake. Keep running!",
		"The kitchen floor is slippery. Mind your step!",
		"Swing over the hot stove.",
		"Ride the tubes along the counters.",
		"The robot has found the kitchen. Run!",
		"Find your way through the dark bedroom.",
		"Jump across the bed and dodge the pillows.",
		"Slide beneath the wardrobe doors.",
		"The robot is in the bedroom. Keep going!",
		"Out into the backyard before the rain.",
		"Swing across the puddles.",
		"The last chase through the garden.",
		"One more run to escape the bath for good."
	};
	
	/// <summary>
	/// What passing each level gives, e.g. level 4 brings the second character and levels 6, 10 and
	/// 14 the three rain pieces.
	/// </summary>
	public static string[] levelUnlocks =
	{
		string.Empty, "WALLPAPER 1", string.Empty, string.Empty, "NEW CHARACTER",
		"WALLPAPER 2", "RAIN BOOTS", string.Empty, "ENDLESS EASY",
		"WALLPAPER 3", "RAIN COAT", string.Empty, "ENDLESS HARD",
		"WALLPAPER 4", "RAIN HAT", "WALLPAPER 5", "WALLPAPER 6"
	};
	
	/// <summary>
	/// Levels 1, 5, 9 and 16 have none; Host builds a Collectible only for the others.
	/// </summary>
	public static string[] levelCollectibles =
	{
		string.Empty, string.Empty, "REMOTE", "SLIPPER", "TEDDY BEAR",
		string.Empty, "COFFEE MUG", "SPATULA", "PIZZA BOX",
		string.Empty, "ALARM CLOCK", "PILLOW", "NIGHT LIGHT",
		"WATERING CAN", "GARDEN GNOME", "RUBBER BALL", string.Empty
	};
	
	/// <summary>
	/// Silver mark per level, starting at 3000 and rising by 500.
	/// </summary>
	public static int[] levelSilver = { 0, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 6500, 7000, 7500, 8000, 8500, 9000, 9500, 10000, 10500 };
	/// <summary>
	/// Gold is silver plus 2000 for levels 1 to 16, e.g. level 1: 3000 and 5000.
	/// </summary>
	public static int[] levelGold = { 0, 5000, 5500, 6000, 6500, 7000, 7500, 8000, 8500, 9000, 9500, 10000, 10500, 11000, 11500, 12000, 12500 };
}
