/*
 * Runs the game through Host.Start and Host.Command just as typed input does, then checks panels,
 * shown objects, labels, PlayerPrefs and the printed Engine.Log. All of this state is static, so
 * parallel runs are off and the constructor resets it before each test. Play stores the unlock
 * progress, loads a level and runs ';'-separated commands, and a second Play in one test carries
 * the prefs forward.
 */
using StbImageSharp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays from fresh PlayerPrefs and a fresh scene, through the host as a user's run does.
public class JobTests
{
	// Starts the run, sets what the level's scripts set while running, and passes the level.
	static string Pass(string running = "") => "ButtonOdie; ButtonStart; " + running + "levelComplete true; wait 4";
	
	/// <summary>
	/// xUnit makes a new instance per test, so this runs before each one; DeleteAll only empties
	/// the prefs in memory, not PlayerPrefs.txt.
	/// </summary>
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		Engine.Log.Clear();
		MainMenu.isCracked = false;
		MainMenu.bringPlay = MainMenu.bringBonus = false;
		GarfieldController.buttonJump = GarfieldController.buttonSlide = GarfieldController.buttonDive = false;
		GarfieldController.buttonTube = GarfieldController.buttonSwing = false;
	}
	
	// Starts the level with lockedLevel from PlayerPrefs, then runs the commands (';' apart); false once the run has ended.
	static bool Play(int level, string commands, int locked = 2)
	{
		PlayerPrefs.SetInt("levellocked", locked);
		Host.Start(level);
		return Run(commands);
	}
	
	static bool Run(string commands) => commands.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).All(Host.Command);
	/// <summary>
	/// Looks only at live objects, so a destroyed one counts as not shown; any one active object of
	/// that name is enough.
	/// </summary>
	static bool Shown(string name) => Engine.Objects.Any(g => g.name == name && g.active);
	static bool Logged(string line) => Engine.Log.Contains(line);
	static string Panel => InGame.panelMgr.CurrentPanel?.name;
	
	[Fact]
	public void SetUpGivesLivesGearAndMusicByProgress()
	{
		// locked 12 means levels 1 to 10 are passed, which covers the boots of level 6 and the
		// coat of level 10 but not the hat of level 14.
		Play(9, "", locked: 12);
		Assert.Equal(4, InGame.playerLives);
		Assert.Contains(Engine.Objects, g => g.name == "SpriteLife4");
		Assert.DoesNotContain(Engine.Objects, g => g.name == "SpriteLife5");
		Assert.True(InGame.hasBoots && InGame.hasCoat && !InGame.hasHat);
		Assert.Equal("_Bedroom_Music", InGame.levelMusic.name);
		Assert.False(Shown("PopupLvl16") || Shown("PopupGarfieldLocked"));
		Assert.Equal("PanelCharSelect", Panel);
	}
	
	[Fact]
	public void CharacterSelectPicksAndReturns()
	{
		Play(7, "ButtonGarfield", locked: 6);
		Assert.Equal("garfield", InGame.selectedChar);
		Assert.Equal("PanelStart", Panel);
		Run("ButtonCharSelect");
		Assert.Equal("PanelCharSelect", Panel);
	}
	
	[Fact]
	public void SecondCharacterIsLockedUntilLevelFourIsPassed()
	{
		// locked 5 leaves level 4 unpassed, so the Garfield button brings up the locked popup and
		// Odie stays chosen.
		Play(1, "ButtonOdie; ButtonCharSelect; ButtonGarfield", locked: 5);
		Assert.Equal("odie", InGame.selectedChar);
		Assert.True(Shown("PopupGarfieldLocked"));
		Assert.Equal("PanelCharSelect", Panel);
		Run("ButtonGarfieldOK");
		Assert.False(Shown("PopupGarfieldLocked"));
	}
	
	[Fact]
	public void StartPanelShowsTheLevel()
	{
		PlayerPrefs.SetString("bonus4", "found");
		Play(4, "ButtonOdie", locked: 6);
		Assert.Equal("LEVEL 4", InGame.startTextHead.Text);
		Assert.Equal(LevelsClass.levelTexts[4], InGame.startTextDescription.Text);
		Assert.Equal("LIVING ROOM", InGame.startTextLocation.Text);
		Assert.True(Shown("SpriteWorld1") && !Shown("SpriteWorld2"));
		Assert.True(Shown("Collectible(Clone)") && Shown("SpriteCheck"));
		Assert.True(Shown("SpriteUnlockable4") && Shown("SpriteCheck2"));
		Assert.False(Shown("SpriteCross") || Shown("SpriteCross2") || Shown("SpriteUnlockable1"));
	}
	
	[Fact]
	public void StartPanelCrossesWhatALevelLacksAndEndlessShowsTheBest()
	{
		Play(1, "ButtonOdie");
		// Level 1 has no collectible and level 2 no unlock in LevelsClass, so each gets a cross in
		// the matching slot.
		Assert.True(Shown("SpriteCross") && !Shown("SpriteCross2") && !Shown("SpriteCheck2"));
		Play(2, "ButtonOdie");
		Assert.True(!Shown("SpriteCross") && Shown("SpriteCross2"));
		// Endless best scores are kept under the scene name; level 17 has neither a collectible
		// nor an unlock, so both crosses show.
		PlayerPrefs.SetInt("Scene_Level_Endless_Easy", 1234);
		Play(17, "ButtonOdie");
		Assert.Equal("ENDLESS EASY", InGame.startTextHead.Text);
		Assert.Equal("Highscore: 1234", InGame.startTextLocation.Text);
		Assert.True(Shown("SpriteCross") && Shown("SpriteCross2"));
	}
	
	[Fact]
	public void StartRunKeepsTheChosenCharacterWithItsGear()
	{
		PlayerPrefs.SetString("sound", "on");
		// locked 8 means levels up to 6 are passed, so only level 6's boots are worn; sound on is
		// expected to set the volume to 1.
		Play(6, "ButtonOdie; ButtonStart", locked: 8);
		Assert.Equal("PanelIngame", Panel);
		Assert.False(Shown("garfield"));
		Assert.True(GameObject.Find("odie").GetComponent<GarfieldController>().enabled);
		Assert.True(Shown("rain_boots_odie") && !Shown("rain_coat_odie"));
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Logged("play _Kitchen_Music") && InGame.running);
	}
	
	[Fact]
	public void ActionButtonsSetTheControllersFlags()
	{
		Play(1, "ButtonOdie; ButtonStart; ButtonJump; ButtonSlide; ButtonDive; ButtonTube; ButtonSwing");
		Assert.True(GarfieldController.buttonJump && GarfieldController.buttonSlide && GarfieldController.buttonDive);
		Assert.True(GarfieldController.buttonTube && GarfieldController.buttonSwing);
	}
	
	[Fact]
	public void TutorialTakesOnlyItsActionAfterHalfASecond()
	{
		// cachedTimescale, allowText and allowedButton are InGame statics set through field
		// commands; this first ButtonSlide comes before time is stopped below.
		Play(1, "ButtonOdie; ButtonStart; cachedTimescale 1; allowText slide; allowedButton none; ButtonSlide");
		// The level's tutorial stops the time and shows the glow above the panels.
		Time.timeScale = 0;
		GameObject glow = InGame.buttonGlows[1];
		glow.transform.parent = null;
		glow.active = true;
		// wait 0.6 is 18 frames; Frame adds each step to real time even at time scale 0, so the
		// half second passes while game time and invokes stand still. The two early taps and the
		// later jump are expected to be ignored.
		Run("ButtonSlide; ButtonSlide; wait 0.6; ButtonJump");
		Assert.False(GarfieldController.buttonSlide || GarfieldController.buttonJump);
		Run("ButtonSlide");
		Assert.True(GarfieldController.buttonSlide);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Logged("dismissed PanelIngame") && !glow.active);
	}
	
	[Fact]
	public void LaneButtonsSetTheLane()
	{
		Play(1, "ButtonOdie; ButtonStart; Button1");
		Assert.Equal(-2, GarfieldController.currentButton);
		Run("Button5");
		Assert.Equal(2, GarfieldController.currentButton);
	}
	
	[Fact]
	public void PauseAndResumeByButtonKeyAndFocus()
	{
		Play(1, "ButtonOdie; ButtonStart; ButtonPause");
		Assert.Equal("PanelPause", Panel);
		Assert.Equal(0, Time.timeScale);
		Run("ButtonResume");
		Assert.Equal("PanelIngame", Panel);
		Assert.True(Time.timeScale == 1 && Shown("SpriteLife1"));
		Run("Escape");
		Assert.True(InGame.paused);
		Run("Escape; focus false");
		Assert.Equal("PanelPause", Panel);
	}
	
	[Fact]
	public void BackGoesFromStartToCharacterSelectToMenu()
	{
		Play(1, "ButtonOdie; Escape");
		Assert.Equal("PanelCharSelect", Panel);
		// The second Escape leaves for the main menu, which ends the run, so Run returns false.
		Assert.False(Run("Escape"));
		Assert.True(Logged("scene Scene_00_Main") && MainMenu.bringPlay);
	}
	
	[Fact]
	public void BackClosesAnOpenPopupFirst()
	{
		// Garfield is locked at the default progress, so the popup opens; Escape is expected to
		// close only the popup, keeping the run alive.
		Assert.True(Play(1, "ButtonGarfield; Escape"));
		Assert.False(Shown("PopupGarfieldLocked"));
		Assert.Equal("PanelCharSelect", Panel);
	}
	
	[Fact]
	public void LevelCompleteScoresAndSavesProgress()
	{
		// 7000 with one hit is expected to count as 6000, exactly level 3's gold mark; locked 4
		// makes this a first pass, so progress moves to 5.
		Play(3, "ButtonOdie; ButtonStart; score 7000; hits 1; noHit false; gotCollected 1; levelComplete true; wait 4", locked: 4);
		Assert.Equal("PanelComplete", Panel);
		Assert.Equal("LEVEL 3 PASSED", InGame.compTextHead.Text);
		Assert.Equal("6000", InGame.compTextScore.Text);
		Assert.True(Shown("SpritePawGold") && Shown("SpriteNewHighscore") && !Shown("SpriteLifeComp1"));
		Assert.Equal(6000, PlayerPrefs.GetInt("Scene_Level_3"));
		Assert.Equal("gold", PlayerPrefs.GetString("3"));
		Assert.True(Logged("score level_3 6000") && Logged("action finish_lvl_3"));
		Assert.Equal(5, PlayerPrefs.GetInt("levellocked"));
		Assert.Equal("found", PlayerPrefs.GetString("bonus3"));
		Assert.Equal("yes", PlayerPrefs.GetString("noslowmo3"));
		Assert.True(Shown("Collectible(Clone)"));
	}
	
	[Theory]
	[InlineData(6000, "gold")]
	[InlineData(5999, "silver")]
	[InlineData(3999, "bronze")]
	public void PawColourComesFromScoreLessHits(int score, string paw)
	{
		// With one hit off, the scores become 5000, 4999 and 2999: exactly level 1's gold mark,
		// just below it but above silver's 3000, and just below silver.
		Play(1, Pass($"score {score}; hits 1; "));
		Assert.Equal(paw, InGame.pawColor);
		Assert.True(Shown(paw == "gold" ? "SpritePawGold" : paw == "silver" ? "SpritePawSilver" : "SpritePawBronze"));
	}
	
	[Fact]
	public void ReplayUnlocksNothingAndKeepsABetterScore()
	{
		PlayerPrefs.SetInt("Scene_Level_15", 5000);
		// locked 17 means level 15 is already passed, so nothing unlocks and progress stays; 4000
		// is below the saved 5000, which is kept.
		Play(15, Pass("score 4000; "), locked: 17);
		Assert.Equal(string.Empty, InGame.compTextUnlocked.Text);
		Assert.Equal(17, PlayerPrefs.GetInt("levellocked"));
		Assert.Equal(5000, PlayerPrefs.GetInt("Scene_Level_15"));
		Assert.False(Shown("SpriteNewHighscore") || Shown("PopupLvl16") || Shown("ButtonNext"));
	}
	
	[Fact]
	public void StoryFlagsAndPopupsComeAtTheirSteps()
	{
		// The prefs carry across the four Plays here, so the story values from level 4's pass are
		// still set when level 15 is passed.
		Play(2, Pass("gotCollected 1; "), locked: 3);
		Assert.True(Shown("PopupCollectible") && Logged("action collect_first_item"));
		Assert.False(InGame.showStory);
		Play(4, Pass(), locked: 5);
		Assert.Equal((9, 14, "yes"), (PlayerPrefs.GetInt("storystart"), PlayerPrefs.GetInt("storyend"), PlayerPrefs.GetString("newstory")));
		Assert.False(Run("ButtonNext"));
		Assert.True(Logged("scene Scene_00_Story"));
		Play(15, Pass(), locked: 16);
		Assert.Equal(25, PlayerPrefs.GetInt("storystart"));
		Assert.True(Shown("PopupLvl16") && Shown("ButtonNext"));
		Run("ButtonLvl16OK");
		Assert.False(Shown("PopupLvl16"));
		Play(16, Pass(), locked: 17);
		Assert.False(Shown("ButtonNext"));
	}
	
	[Fact]
	public void AHitClearsTheNoHitRecords()
	{
		PlayerPrefs.SetString("nohit2", "yes");
		Play(1, Pass("noHit false; "));
		Assert.Equal("no", PlayerPrefs.GetString("nohit2"));
		Assert.Equal("no", PlayerPrefs.GetString("nohit1"));
	}
	
	[Fact]
	public void WorldAndEndlessAchievementsAtTheirCounts()
	{
		// Gold on levels 1 to 3 and the collectibles of levels 2 and 3 found; level 4 then scores
		// 9000, over its gold mark of 6500, and finds its own collectible.
		foreach(int i in new[] { 1, 2, 3 }) PlayerPrefs.SetString(i.ToString(), "gold");
		foreach(int i in new[] { 2, 3, 5, 6, 7 }) PlayerPrefs.SetString("nohit" + i, "yes");
		PlayerPrefs.SetString("bonus2", "found");
		PlayerPrefs.SetString("bonus3", "found");
		Play(4, Pass("score 9000; gotCollected 1; "), locked: 5);
		Assert.True(Logged("achievement achieve_13") && Logged("achievement achieve_17") && Logged("achievement achieve_9"));
		Assert.True(Logged("achievement achieve_1") && !Logged("achievement achieve_2"));
		// Two endless runs share these prefs; only the run scoring 50001, not the one scoring
		// 20000, is expected to give achieve_4.
		Play(17, "ButtonOdie; ButtonStart; score 20000; gameOver true; wait 2");
		Assert.False(Logged("achievement achieve_4"));
		Play(17, "ButtonOdie; ButtonStart; score 50001; gameOver true; wait 2");
		Assert.True(Logged("achievement achieve_4") && Logged("achievement achieve_5") && !Logged("achievement achieve_6"));
	}
	
	[Fact]
	public void GameOverShowsTheFailedPanelAndSavesTheBest()
	{
		Play(18, "ButtonOdie; ButtonStart; score 60000; gameOver true; wait 2");
		Assert.Equal("PanelFailed", Panel);
		Assert.Equal("Endless Hard", InGame.failTextHead.Text);
		Assert.Equal("60000", InGame.failTextScore.Text);
		Assert.Equal(60000, PlayerPrefs.GetInt("Scene_Level_Endless_Hard"));
		Assert.True(Logged("score level_18 60000") && Logged("achievement achieve_7") && !Logged("achievement achieve_8"));
		Play(2, "ButtonOdie; ButtonStart; score 9000; gameOver true; wait 2");
		Assert.Equal("LEVEL 2 FAILED", InGame.failTextHead.Text);
		// A failed story level keeps no best score, which would hold back the paw of a later pass.
		Assert.Equal(0, PlayerPrefs.GetInt("Scene_Level_2"));
	}
	
	[Fact]
	public void RetryNextAndMenuLeaveTheLevel()
	{
		Play(3, "ButtonOdie; ButtonStart; gameOver true; wait 2; ButtonRetry");
		Assert.Equal(("Scene_Level_3", "PanelCharSelect"), (Application.loadedLevelName, Panel));
		Run(Pass() + "; ButtonNext");
		Assert.Equal(("Scene_Level_4", 4), (Application.loadedLevelName, MainMenu.levelNumber));
		Assert.False(Run("ButtonMenu"));
		Assert.True(Logged("scene Scene_00_Main"));
	}
	
	[Fact]
	public void NextOnACrackedCopyGoesToTheMenu()
	{
		MainMenu.isCracked = true;
		Assert.False(Play(3, Pass() + "; ButtonNext"));
		Assert.Equal("scene Scene_00_Main", Engine.Log.First(l => l.StartsWith("scene Scene_00")));
	}
	
	[Fact]
	public void PopupsOpenTheMenusPanelsOrTheStore()
	{
		Play(6, Pass(), locked: 7);
		Assert.True(Shown("PopupRate"));
		Run("ButtonRateYes");
		Assert.Equal("yes", PlayerPrefs.GetString("rated"));
		Assert.True(!Shown("PopupRate") && Engine.Log.Any(l => l.StartsWith("url market://")));
		// Level 1 unlocks WALLPAPER 1; the popup's yes is expected to open the menu's wallpaper
		// panel and end the run.
		Play(1, Pass());
		Assert.True(Shown("PopupFirst"));
		Assert.False(Run("ButtonFirstYes"));
		Assert.Equal("SubPanelWallpapers", MainMenu.selBonusPanel);
		Assert.True(MainMenu.bringBonus && Logged("scene Scene_00_Main"));
	}
	
	[Fact]
	public void FirstPassSavesTheWallpaperOnce()
	{
		string file = "/mnt/sdcard/garfieldWallpapers/garfield_wp1.png";
		File.Delete(file);
		Play(1, Pass());
		Assert.True(Logged("gallery GarfieldLevel1 " + file));
		// The saved file must decode to an image the size of the placeholder.
		ImageResult saved = ImageResult.FromMemory(File.ReadAllBytes(file));
		ImageResult placeholder = ImageResult.FromMemory(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources/Wallpapers/garfield_wp1.png")));
		Assert.Equal((placeholder.Width, placeholder.Height), (saved.Width, saved.Height));
		Engine.Log.Clear();
		// Prefs are emptied but the file stays, so the test expects the file on disk alone to stop
		// a second copy while wp1 is still set.
		PlayerPrefs.DeleteAll();
		Play(1, Pass());
		Assert.Equal("yes", PlayerPrefs.GetString("wp1"));
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("gallery"));
		// A folder that can't be written loses the copy, not the rest of the pass.
		Directory.Delete(Path.GetDirectoryName(file), true);
		// A plain file where the folder should be makes creating the folder fail.
		File.WriteAllText(Path.GetDirectoryName(file), "");
		try
		{
			PlayerPrefs.DeleteAll();
			Play(1, Pass("score 6000; "));
			Assert.Equal(("gold", 3), (PlayerPrefs.GetString("1"), PlayerPrefs.GetInt("levellocked")));
		}
		finally
		{
			File.Delete(Path.GetDirectoryName(file));
		}
	}
}
