// The start: plays the engine's part for InGame. It lays out a level's scene as plain objects,
// wakes InGame, and turns typed commands into button presses, keys, waits and the level
// scripts' settings. The tests drive the same code.
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Host keeps one scene at a time. Load builds it and stores its InGame in game, and Command sends
/// button presses to that object, so Start must run before any button command.
/// </summary>
public static class Host
{
	// What InGame finds by name: each panel of the panel manager with its children ("-": outside the panels).
	// '#' marks a label (SpriteText), '*' particles, '~' an audio source.
	static readonly string[] Layout =
	{
		"PanelCharSelect CharSelect_Garfield Button3D_Garfield",
		"PanelStart #Label_Start_Header #Label_Start_Description #Label_Start_Location SpriteWorld1 SpriteWorld2 SpriteWorld3 SpriteWorld4"
			+ " PositionBonus SpriteCheck SpriteCheck2 SpriteCross SpriteCross2 SpriteUnlockable1 SpriteUnlockable4 SpriteUnlockable5 SpriteUnlockable6"
			+ " SpriteUnlockable8 SpriteUnlockable9 SpriteUnlockable10 SpriteUnlockable12 SpriteUnlockable13 SpriteUnlockable14 SpriteUnlockable15 SpriteUnlockable16",
		"PanelIngame #Label_Score_Code SpriteLife1 SpriteLife2 SpriteLife3 SpriteLife4 SpriteLife5"
			+ " Input_Glow_1 Input_Glow_2 Input_Glow_3 Input_Glow_4 Input_Glow_5 #IngameText *TextParticles",
		"PanelComplete #Label_Complete1 #Label_Complete2 #Label_Complete2_Code #Label_Complete3_Code #Label_Complete4_Code"
			+ " SpritePawBronze SpritePawSilver SpritePawGold SpriteNewHighscore SpriteLifeComp1 SpriteLifeComp2 SpriteLifeComp3 SpriteLifeComp4 SpriteLifeComp5"
			+ " ButtonNext PositionCompColl PopupFirst PopupRate",
		"PanelFailed #Label_Failed1 #Label_Failed2_Code",
		"PanelPause",
		"- PopupCollectible PopupLvl16 PopupLoading PopupGarfieldLocked ScaleObj *HeartParticles _LevelFloor_Collider"
			+ " ~_Livingroom_Music ~_Kitchen_Music ~_Bedroom_Music ~_Backyard_Music"
	};
	
	/// <summary>
	/// Only primitive or string public static fields of these classes are compared around each
	/// command, so only changes to those fields are printed.
	/// </summary>
	static readonly Type[] Watched = { typeof(InGame), typeof(MainMenu), typeof(GarfieldController) };
	static InGame game;
	
	public static int Main(string[] args)
	{
		if(args.Length != 1 || !int.TryParse(args[0], out int level) || level < 1 || level > 18)
		{
			Console.WriteLine("usage: dotnet run --project host -- LEVEL (1-16; 17 endless easy, 18 endless hard)");
			return 1;
		}
		Start(level);
		string line;
		// Reading stops at end of input or when Command returns false; PlayerPrefs are written
		// only after the loop, once per run.
		while((line = Console.ReadLine()) != null && Command(line)) {}
		PlayerPrefs.Save();
		return 0;
	}
	
	// What the main menu does before loading a level.
	public static void Start(int level)
	{
		MainMenu.levelNumber = level;
		MainMenu.levelName = level == 17 ? "Scene_Level_Endless_Easy" : level == 18 ? "Scene_Level_Endless_Hard" : "Scene_Level_" + level;
		MainMenu.lockedLevel = PlayerPrefs.GetInt("levellocked", 2);
		// LoadLevel only records the request; LoadAsked builds the scene now, because no frame
		// follows.
		Application.LoadLevel(MainMenu.levelName);
		LoadAsked();
	}
	
	// Runs one typed command; false once a scene other than a level is asked for, which ends the run.
	public static bool Command(string line)
	{
		// The snapshot is taken first so the end prints only what changed, e.g. InGame.score =
		// 7000 after the command score 7000.
		Dictionary<string, object> before = Statics();
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Two-word lines are looked up as InGame statics, but a field is used only when no earlier
		// branch matches, so wait and focus always take precedence.
		FieldInfo field = words.Length == 2 ? typeof(InGame).GetField(words[0], BindingFlags.Public | BindingFlags.Static) : null;
		try
		{
			// One word counts as a button only if InGame has a non-public instance method of that
			// name starting with Button; one frame then runs so Update and due invokes react.
			if(words.Length == 1 && words[0].StartsWith("Button") && typeof(InGame).GetMethod(words[0], BindingFlags.Instance | BindingFlags.NonPublic) != null)
			{
				game.gameObject.SendMessage(words[0]);
				Engine.Frame();
			}
			else if(line == "Escape") Engine.KeyDown(KeyCode.Escape);
			else if(words.Length == 2 && words[0] == "focus") Engine.Focus(bool.Parse(words[1]));
			else if(words.Length == 2 && words[0] == "wait") Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if(field != null && Simple(field)) field.SetValue(null, Convert.ChangeType(words[1], field.FieldType, CultureInfo.InvariantCulture));
			else Console.WriteLine("unknown command: " + line);
		}
		catch(FormatException)
		{
			Console.WriteLine("not a value: " + line);
		}
		foreach(KeyValuePair<string, object> now in Statics())
		{
			// Equals compares the boxed values, so setting a field to its old value prints
			// nothing.
			if(!Equals(before[now.Key], now.Value)) Console.WriteLine(now.Key + " = " + Convert.ToString(now.Value, CultureInfo.InvariantCulture));
		}
		// False ends the loop in Main and the command list in the tests.
		return LoadAsked();
	}
	
	static bool Simple(FieldInfo f) => f.FieldType.IsPrimitive || f.FieldType == typeof(string);
	
	static Dictionary<string, object> Statics() => Watched
		.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(Simple))
		.ToDictionary(f => f.DeclaringType.Name + "." + f.Name, f => f.GetValue(null));
	
	// Loads the scene that was asked for, as the engine does after the frame: a level is laid out anew.
	static bool LoadAsked()
	{
		string scene = Engine.Scene;
		Engine.Scene = null;
		if(scene == null) return true;
		// Menu, story and other non-level scenes end the run without being built.
		if(!scene.StartsWith("Scene_Level_")) return false;
		Load(scene);
		return true;
	}
	
	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		if(parent != null) g.transform.parent = parent.transform;
		return g;
	}
	
	static void Load(string scene)
	{
		// The previous scene's objects are marked destroyed first, so any reference still held to
		// them compares equal to null.
		Engine.Clear();
		Application.loadedLevelName = scene;
		int level = MainMenu.levelNumber;
		GameObject manager = Make("PanelManager");
		manager.AddComponent<UIPanelManager>();
		foreach(string panel in Layout)
		{
			string[] names = panel.Split(' ');
			// A '-' line makes no panel: its objects sit outside the manager, so BringIn never
			// hides them.
			GameObject parent = names[0] == "-" ? null : Make(names[0], manager);
			foreach(string name in names.Skip(1))
			{
				// Only the first character decides the extra component, and the marker is cut from
				// the name.
				GameObject g = Make(name.TrimStart('#', '*', '~'), parent);
				if(name[0] == '#') g.AddComponent<SpriteText>();
				if(name[0] == '*') g.AddComponent<ParticleSystem>();
				if(name[0] == '~') g.AddComponent<AudioSource>();
			}
		}
		Make("Background", null, "ScaleBG");
		Make("Level_" + level);
		// Both characters are always built, each with a Hip holding three rain pieces, e.g.
		// rain_hat_odie; their controllers start disabled.
		foreach(string character in new[] { "garfield", "odie" })
		{
			GameObject body = Make(character);
			body.AddComponent<AudioSource>();
			body.AddComponent<GarfieldController>().enabled = false;
			GameObject hip = Make("Hip", body, "Hip");
			foreach(string gear in new[] { "rain_boots_", "rain_coat_", "rain_hat_" }) Make(gear + character, hip);
		}
		// Levels 17 and 18 are kept out before indexing the 17-entry array; levels 1, 5, 9 and 16
		// have an empty entry, so they get no Collectible.
		if(level <= 16 && LevelsClass.levelCollectibles[level] != string.Empty)
		{
			GameObject bonus = Make("Collectible", null, "Bonus");
			Make("Particle_GlowEffect", bonus);
			Make("Item", bonus);
		}
		// InGame is added last, so its Awake runs with the rest of the scene already findable by
		// name.
		game = Make("InGame").AddComponent<InGame>();
	}
}
