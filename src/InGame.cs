using UnityEngine;
using System.IO;

public class InGame : MonoBehaviour 
{
	public static GameObject[] buttonGlows;
	public static GameObject panelIngame;
	public static string pawColor;
	private GameObject nextButton;
	public static string allowedButton;
	public static float cachedTimescale;
	private string[] locations;
	private int highScore;
	public static GameObject[] lifeSprites;
	public static GameObject[] lifeSpritesComp;
	public static GameObject[] worldSprites;
	public static ParticleSystem heartParticles;
	private Color myYellow;
	private AudioClip heartClip;
	public static bool running;
	public static bool actionTaken;
	public static bool usedSlowmo;
	public static bool noHit;
	public static SpriteText compTextCollected;
	public static SpriteText compTextUnlocked;
	public static SpriteText compTextHead;
	public static SpriteText compTextScore;
	public static SpriteText failTextHead;
	public static SpriteText failTextScore;
	public static SpriteText startTextHead;
	public static SpriteText startTextDescription;
	public static SpriteText startTextLocation;
	public static UIPanelManager panelMgr;
	public static int gotCollected;
	public static GameObject guiBonus;
	public static GameObject spriteBronze;
	public static GameObject spriteSilver;
	public static GameObject spriteGold;
	public static GameObject spriteCheck;
	public static GameObject floorCollider;
	public static float tutorialTime;
	public static GameObject player;
	public static GameObject scoreLabel;
	public static int failedCounter;
	public static GameObject firstPopup;
	public static GameObject ratePopup;
	private bool isPopupFirst;
	private bool isPopupRate;
	private bool isPopupCollectible;
	public static GameObject newHighScore;
	private GameObject scaleObj;
	public static int hits;
	public static bool slowMo;
	public static bool playSteps;
	public static bool shockable;
	public static bool levelComplete;
	public static bool gameOver;
	public static bool vibrate;
	public static float shockTimer;
	public static int pendingScore;
	public static int score;
	public static AudioSource levelMusic;
	public static string allowText;
	public static GarfieldController myGarfield;
	public static int playerLives;
	public static GameObject boots;
	public static GameObject coat;
	public static GameObject hat;
	public static bool hasBoots;
	public static bool hasCoat;
	public static bool hasHat;
	public static SpriteText scoreText;
	public static float lastScoreTime;
	
	//CHAR
	public static string selectedChar = "garfield";
	public static GameObject popupGarfieldLocked;
	public static GameObject popupLoading;
	public static GameObject popupLvl16;
	public static GameObject popupCollectible;
	public static bool toMenu;
	public static bool pausable = true;
	public static bool showStory;
	
	public static Transform hipTrans;
	public static SpriteText myText;
	public static ParticleSystem textParticles;
	public static GameObject currentPopup;
	
	private void Awake()
	{
		if(!Screen.fullScreen)
		{
			Screen.fullScreen = !Screen.fullScreen;
		}
		
		AudioListener.volume = 0;
		Time.timeScale = 1;
		
		GameObject[] scaleBGs = GameObject.FindGameObjectsWithTag("ScaleBG");
		
		foreach(GameObject go in scaleBGs)
		{
			go.transform.localScale = new Vector3(MainMenu.screenScale,MainMenu.screenScale,1);
		}
		
		playerLives = 2;
		if(MainMenu.lockedLevel>7)playerLives++;
		if(MainMenu.lockedLevel>11)playerLives++;
		if(MainMenu.lockedLevel>15)playerLives++;
		
		if(MainMenu.lockedLevel>7) hasBoots = true;
		else hasBoots = false;
		if(MainMenu.lockedLevel>11) hasCoat = true;
		else hasCoat = false;
		if(MainMenu.lockedLevel>15) hasHat = true;
		else hasHat = false;

		lifeSprites = new GameObject[5];
		lifeSpritesComp = new GameObject[5];
		worldSprites = new GameObject[4];
		
		locations = new string[5];
		locations[0] = "LIVING ROOM";
		locations[1] = "KITCHEN";
		locations[2] = "BEDROOM";
		locations[3] = "BACKYARD";
		locations[4] = "BACKYARD";
		
		
		buttonGlows = new GameObject[5];
		
		heartClip = Resources.Load("Audio/others_unlock") as AudioClip;
		
		scaleObj = GameObject.Find("ScaleObj");
		scaleObj.transform.localScale = new Vector3(1,MainMenu.screenScale,MainMenu.screenScale);
		
		scoreText = GameObject.Find("Label_Score_Code").GetComponent("SpriteText") as SpriteText;
		TweenIngameScore.ScaleEffect(scoreText.transform);
		
		popupCollectible = GameObject.Find("PopupCollectible");
		popupCollectible.SetActiveRecursively(false);
		popupLvl16 = GameObject.Find("PopupLvl16");
		popupLvl16.SetActiveRecursively(false);
		popupLoading = GameObject.Find("PopupLoading");
		popupLoading.SetActiveRecursively(false);
		popupGarfieldLocked = GameObject.Find("PopupGarfieldLocked");
		popupGarfieldLocked.SetActiveRecursively(false);
		
		nextButton = GameObject.Find("ButtonNext");
		firstPopup = GameObject.Find("PopupFirst");
		ratePopup = GameObject.Find("PopupRate");
		newHighScore = GameObject.Find("SpriteNewHighscore");
		panelMgr = GameObject.Find("PanelManager").GetComponent("UIPanelManager") as UIPanelManager;
		panelIngame = GameObject.Find("PanelIngame");
		
		compTextCollected = GameObject.Find("Label_Complete3_Code").GetComponent("SpriteText") as SpriteText;
		compTextUnlocked = GameObject.Find("Label_Complete4_Code").GetComponent("SpriteText") as SpriteText;
		compTextScore = GameObject.Find("Label_Complete2_Code").GetComponent("SpriteText") as SpriteText;
		compTextHead = GameObject.Find("Label_Complete1").GetComponent("SpriteText") as SpriteText;
		failTextScore = GameObject.Find("Label_Failed2_Code").GetComponent("SpriteText") as SpriteText;
		failTextHead = GameObject.Find("Label_Failed1").GetComponent("SpriteText") as SpriteText;
		spriteBronze = GameObject.Find("SpritePawBronze");
		spriteSilver = GameObject.Find("SpritePawSilver");
		spriteGold = GameObject.Find("SpritePawGold");
		spriteCheck = GameObject.Find("SpriteCheck");
		scoreLabel = GameObject.Find("Label_Complete2");
		spriteCheck.active = false;
		
		startTextHead = GameObject.Find("Label_Start_Header").GetComponent("SpriteText") as SpriteText;
		startTextDescription = GameObject.Find("Label_Start_Description").GetComponent("SpriteText") as SpriteText;
		startTextLocation = GameObject.Find("Label_Start_Location").GetComponent("SpriteText") as SpriteText;
		
		for(int i=0;i<5;i++)
		{
			lifeSpritesComp[i] = GameObject.Find("SpriteLifeComp"+(i+1));
			buttonGlows[i] = GameObject.Find("Input_Glow_"+(i+1));
			buttonGlows[i].active = false;
		}
		
		heartParticles = GameObject.Find("HeartParticles").GetComponent("ParticleSystem") as ParticleSystem;
		floorCollider = GameObject.Find("_LevelFloor_Collider");
		
		running = false;
		actionTaken = false;
		usedSlowmo = false;
		noHit = true;
		showStory = false;
		slowMo = false;
		playSteps = true;
		levelComplete = false;
		gameOver = false;
		shockTimer = 0;
		shockable = true;
		paused = false;
		pendingScore = 0;
		score = 0;
		pausable = true;
		allowText = "all";
		hits = 0;
		allowedButton = "all";
		toMenu = false;
		lastScoreTime = Time.realtimeSinceStartup;
		
		highScore = PlayerPrefs.GetInt(MainMenu.levelName);
		myYellow = new Color(.965f,.714f,0);
		
		ReportClass.FlurryLogEvent("paid_lvl"+MainMenu.levelNumber+"_started");
		
		if(MainMenu.levelNumber>0 && MainMenu.levelNumber<5)
		{
			//living room
			levelMusic = GameObject.Find("_Livingroom_Music").audio;
		}
		else if(MainMenu.levelNumber>4 && MainMenu.levelNumber<9)
		{
			//kitchen
			levelMusic = GameObject.Find("_Kitchen_Music").audio;
		}
		else if(MainMenu.levelNumber>8 && MainMenu.levelNumber<13)
		{
			//bedroom
			levelMusic = GameObject.Find("_Bedroom_Music").audio;
		}
		else if(MainMenu.levelNumber>12 && MainMenu.levelNumber<16)
		{
			//backyard
			levelMusic = GameObject.Find("_Backyard_Music").audio;
		}
		else if(MainMenu.levelNumber==16)
		{
			levelMusic = GameObject.Find("_Backyard_Music").audio;
		}
		else if(MainMenu.levelNumber==17)
		{
			levelMusic = GameObject.Find("_Kitchen_Music").audio;
		}
		else if(MainMenu.levelNumber==18)
		{
			levelMusic = GameObject.Find("_Backyard_Music").audio;
		}
		
		for(int i=0;i<5;i++)
		{
			lifeSprites[i] = GameObject.Find("SpriteLife"+(i+1));
			
			if(i >= playerLives) 
				Destroy(lifeSprites[i]);
		}
		
		ButtonCharSelect();
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{	
			if(running)
			{
				if(paused)
				{
					ButtonResume();
				}
				else
				{
					ButtonPause();
				}
			}
			else
			{	
				if(currentPopup==null)
				{
					if(panelMgr.CurrentPanel.name=="PanelCharSelect")
					{
						MainMenu.bringPlay = true;
						Application.LoadLevel("Scene_00_Main");
					}
					else if(panelMgr.CurrentPanel.name=="PanelStart")
					{
						panelMgr.BringIn("PanelCharSelect");
					}
				}
				else
				{
					currentPopup.SetActiveRecursively(false);
					currentPopup = null;
				}
			}
		}
		
		if(running)
		{
			if(gameOver && !actionTaken)
			{
				Invoke("GameOver",1.5f);
				actionTaken = true;
			}
			else if(levelComplete && !actionTaken)
			{
				Invoke("LevelComplete",1.5f);
				actionTaken = true;
			}
			
			if(allowedButton=="none" && allowText!="none")
			{
				tutorialTime = Time.realtimeSinceStartup + 0.5f;
				allowedButton = string.Empty;
			}
			else if(tutorialTime < Time.realtimeSinceStartup && allowedButton==string.Empty)
			{
				allowedButton = allowText;
			}
		}
	}
	
	
	private void LevelComplete()
	{
		failedCounter = 0;
		
		ReportClass.FlurryLogEvent("paid_lvl"+MainMenu.levelNumber+"_completed");
		running = false;
		panelIngame.SetActiveRecursively(false);
		panelMgr.BringIn("PanelComplete");
		
		spriteBronze.active = false;
		spriteSilver.active = false;
		spriteGold.active = false;
		
		for(int i=1;i<6;i++)
		{
			if(i>hits) lifeSpritesComp[i-1].active = false;
		}
		
		newHighScore.active = false;
		
		firstPopup.SetActiveRecursively(false);
		ratePopup.SetActiveRecursively(false);
		
		compTextHead.Text = "LEVEL "+MainMenu.levelNumber+" PASSED";
		compTextScore.Text = score.ToString();
		InvokeRepeating("LivesToScore",0.6f,0.4f);
		
		if(MainMenu.levelNumber==16) nextButton.active = false;
		
		if(MainMenu.levelNumber==15) nextButton.active = false;
		
		if(MainMenu.levelNumber+1==MainMenu.lockedLevel)
		{
			//show new story
			if(MainMenu.levelNumber==4)
			{
				PlayerPrefs.SetInt("storystart",9);
				PlayerPrefs.SetInt("storyend",14);
				PlayerPrefs.SetString("newstory","yes");
				showStory = true;
			}
			else if(MainMenu.levelNumber==8)
			{
				PlayerPrefs.SetInt("storystart",15);
				PlayerPrefs.SetInt("storyend",19);
				PlayerPrefs.SetString("newstory","yes");
				showStory = true;
			}
			else if(MainMenu.levelNumber==12)
			{
				PlayerPrefs.SetInt("storystart",20);
				PlayerPrefs.SetInt("storyend",24);
				PlayerPrefs.SetString("newstory","yes");
				showStory = true;
			}
			else if(MainMenu.levelNumber==15)
			{
				PlayerPrefs.SetInt("storystart",25);
				PlayerPrefs.SetInt("storyend",32);
				PlayerPrefs.SetString("newstory","yes");
				showStory = true;
				nextButton.active = true;
				popupLvl16.SetActiveRecursively(true);
				currentPopup = popupLvl16;
			}
			
			if(MainMenu.lockedLevel==2) isPopupFirst = true;
			if(MainMenu.lockedLevel==3) isPopupCollectible = true;
			
			if(PlayerPrefs.GetString("rated")!="yes")
			{
				if(MainMenu.lockedLevel==7 || MainMenu.lockedLevel==11 || MainMenu.lockedLevel==15)
				{
					isPopupRate = true;
				}
			}
			
			MainMenu.lockedLevel ++;
			PlayerPrefs.SetInt("levellocked",MainMenu.lockedLevel);
			if(LevelsClass.levelUnlocks[MainMenu.levelNumber]!= string.Empty)
			{
				compTextUnlocked.Text = string.Empty + myYellow + "UNLOCKED: " + Color.white + LevelsClass.levelUnlocks[MainMenu.levelNumber];
				PlayerPrefs.SetString("newbonus","yes");
				
				if(MainMenu.levelNumber==1 || MainMenu.levelNumber==5 || MainMenu.levelNumber==9 || MainMenu.levelNumber==13 || MainMenu.levelNumber==15 || MainMenu.levelNumber==16)
				{
					PlayerPrefs.SetString("wp"+MainMenu.levelNumber,"yes");
					
					string folderPath = string.Empty;
#if UNITY_ANDROID
					folderPath = "/mnt/sdcard/garfieldWallpapers";
					
					try
					{
						if(!Directory.Exists(folderPath)) 
							Directory.CreateDirectory(folderPath);
							
						if(!File.Exists(folderPath+"/garfield_wp"+MainMenu.levelNumber+".png"))
						{			
							Texture2D wallpaper = Resources.Load("Wallpapers/garfield_wp"+MainMenu.levelNumber) as Texture2D;
							File.WriteAllBytes(folderPath+"/garfield_wp"+MainMenu.levelNumber+".png", wallpaper.EncodeToPNG());	
							EtceteraAndroid.saveImageToGallery(folderPath+"/garfield_wp"+MainMenu.levelNumber+".png","GarfieldLevel"+MainMenu.levelNumber);
						}
					}
					catch(IOException) {}
					catch(System.UnauthorizedAccessException) {}
#endif
				}
			}
		}
		else
		{
			compTextUnlocked.Text = string.Empty;
		}
		
		if(gotCollected==1)
		{
			PlayerPrefs.SetString("bonus"+MainMenu.levelNumber,"found");
			PlayerPrefs.SetString("newbonus","yes");
			
			ReportClass.FlurryLogEvent("Bonus_on_level_"+MainMenu.levelNumber+"_collected");
			
			compTextCollected.Text = string.Empty + myYellow + "COLLECTED: ";
			
			guiBonus.transform.position = GameObject.Find("PositionCompColl").transform.position;
			guiBonus.SetActiveRecursively(true);
			guiBonus.layer = 8;
		}
		else if(gotCollected==0)
		{
			compTextCollected.Text = string.Empty + myYellow + "COLLECTED: " + Color.white + "Missed it...";
		}
		else
		{
			compTextCollected.Text = string.Empty;
		}
		
		if(!usedSlowmo)
		{
			PlayerPrefs.SetString("noslowmo"+MainMenu.levelNumber,"yes");
		}
		if(noHit)
		{
			PlayerPrefs.SetString("nohit"+MainMenu.levelNumber,"yes");
			PlayerPrefs.Save();
		}
		else
		{
			for(int i=1;i<16;i++)
			{
				PlayerPrefs.SetString("nohit"+i,"no");
			}
		}
		
		int tempScore = score;
		
		tempScore -= hits*1000;
		
		if(tempScore>=LevelsClass.levelGold[MainMenu.levelNumber])
		{
			pawColor = "gold";
		}
		else if(tempScore>=LevelsClass.levelSilver[MainMenu.levelNumber])
		{
			pawColor = "silver";
		}
		else
		{
			pawColor = "bronze";
		}
		
		if(tempScore>highScore)
		{
			PlayerPrefs.SetString(MainMenu.levelNumber.ToString(),pawColor);
			PlayerPrefs.SetInt(MainMenu.levelName,tempScore);	
			
			ReportClass.ReportScore("level_"+MainMenu.levelNumber,tempScore);
			
		}
		CheckAchievements();
		CheckTapjoyActions();
		PlayerPrefs.Save();
	}
	
	
	private void GameOver()
	{
		failedCounter ++;
		running = false;
			
		panelIngame.SetActiveRecursively(false);
		panelMgr.BringIn("PanelFailed");
		
		failTextScore.Text = score.ToString();
		
		if(highScore<score && MainMenu.levelName.Contains("Endless"))
		{
			PlayerPrefs.SetInt(MainMenu.levelName,score);
			
			if(MainMenu.levelName=="Scene_Level_Endless_Hard")
				ReportClass.ReportScore("level_18",score);
			else if(MainMenu.levelName=="Scene_Level_Endless_Easy")
				ReportClass.ReportScore("level_17",score);
		}
		
		if(MainMenu.levelName=="Scene_Level_Endless_Hard")
		{
			failTextHead.Text = "Endless Hard";
		}
		else if(MainMenu.levelName=="Scene_Level_Endless_Easy")
		{
			failTextHead.Text = "Endless Easy";
		}
		else
		{
			failTextHead.Text = "LEVEL "+MainMenu.levelNumber+" FAILED";
		}
		
		
		CheckEndlessAchievements();
	}
	
	
	private void LivesToScore()
	{
		if(hits!=0)
		{
			score -= 1000;
			if(score<0) score = 0;
			TweenIngameScore.ScaleEffect(compTextScore.transform);
			ParticleSystem temp = Instantiate(heartParticles,lifeSpritesComp[hits-1].transform.position,Quaternion.Euler(new Vector3(0,90,0))) as ParticleSystem;
			temp.Play();
			compTextScore.Text = score.ToString();
			lifeSpritesComp[hits-1].active = false;
			GarfieldController.myAudio.audio.PlayOneShot(heartClip);
			hits -- ;
		}
		else
		{
			CancelInvoke("LivesToScore");
			Invoke("ShowPaw",.4f);
			if(score>highScore) Invoke("ShowHighScore",.4f);
		}
	}
	
	private void ShowPaw()
	{
		if(pawColor=="bronze") spriteBronze.active = true;
		if(pawColor=="silver") spriteSilver.active = true;
		if(pawColor=="gold") spriteGold.active = true;
		
		ParticleSystem temp = Instantiate(heartParticles,spriteBronze.transform.position,Quaternion.Euler(new Vector3(0,90,0))) as ParticleSystem;
		temp.Play();
		
		if(MainMenu.levelNumber==1 && isPopupFirst)
		{	
			firstPopup.SetActiveRecursively(true);
			currentPopup = firstPopup;
		}
		if(MainMenu.levelNumber==2 && isPopupCollectible)
		{	
			popupCollectible.SetActiveRecursively(true);
			currentPopup = popupCollectible;
		}
		if(isPopupRate)
		{
			ratePopup.SetActiveRecursively(true);
			currentPopup = ratePopup;
		}
	}
	
	private void ShowHighScore()
	{
		GarfieldController.myAudio.audio.PlayOneShot(heartClip);
		newHighScore.active = true;
		ParticleSystem temp = Instantiate(heartParticles,newHighScore.transform.position,Quaternion.Euler(new Vector3(0,90,0))) as ParticleSystem;
		temp.Play();
	}
	
	
	private void CheckTapjoyActions()
	{
		if(MainMenu.levelNumber==1)
		{
			Muneris.CompleteAction("finish_lvl_1");
		}
		if(MainMenu.levelNumber==2)
		{
			Muneris.CompleteAction("finish_lvl_2");
		}
		if(MainMenu.levelNumber==3)
		{
			Muneris.CompleteAction("finish_lvl_3");
		}
		if(MainMenu.levelNumber==2 && gotCollected==1)
		{
			Muneris.CompleteAction("collect_first_item");
		}
	}
	
	
	private void CheckAchievements()
	{
		
		
		int tempSilver = 0;
		int tempGold = 0;
		int tempBonus = 0;
		int allTheSilvers = 0;
		int allTheGolds = 0;
		int noSlowmo = 0;
		int nohit = 0;
		
		for(int i=1;i<5;i++)
		{
			if(PlayerPrefs.GetString(i.ToString())=="silver") tempSilver ++;
			if(PlayerPrefs.GetString(i.ToString())=="gold")
			{
				tempGold++;
				tempSilver ++;
			}
			if(PlayerPrefs.GetString("bonus"+i)=="found") tempBonus ++;
			if(PlayerPrefs.GetString("noslowmo"+i)=="yes") noSlowmo ++;
			if(PlayerPrefs.GetString("nohit"+i)=="yes") nohit ++;
		}
		
		if(tempSilver==4) ReportClass.ReportAchievement("achieve_13");
		if(tempGold==4) ReportClass.ReportAchievement("achieve_17");
		if(tempBonus==3) ReportClass.ReportAchievement("achieve_9");
		
		allTheSilvers+=tempSilver;
		allTheGolds+=tempGold;
		tempSilver = 0;
		tempGold = 0;
		tempBonus = 0;
		
		for(int i=5;i<9;i++)
		{
			if(PlayerPrefs.GetString(i.ToString())=="silver") tempSilver ++;
			if(PlayerPrefs.GetString(i.ToString())=="gold")
			{
				tempGold++;
				tempSilver ++;
			}
			if(PlayerPrefs.GetString("bonus"+i)=="found") tempBonus ++;
			if(PlayerPrefs.GetString("noslowmo"+i)=="yes") noSlowmo ++;
			if(PlayerPrefs.GetString("nohit"+i)=="yes") nohit ++;
		}
		
		if(tempSilver==4) ReportClass.ReportAchievement("achieve_14");
		if(tempGold==4) ReportClass.ReportAchievement("achieve_18");
		if(tempBonus==3) ReportClass.ReportAchievement("achieve_10");
		
		allTheSilvers+=tempSilver;
		allTheGolds+=tempGold;
		tempSilver = 0;
		tempGold = 0;
		tempBonus = 0;
		
		for(int i=9;i<13;i++)
		{
			if(PlayerPrefs.GetString(i.ToString())=="silver") tempSilver ++;
			if(PlayerPrefs.GetString(i.ToString())=="gold")
			{
				tempGold++;
				tempSilver ++;
			}
			if(PlayerPrefs.GetString("bonus"+i)=="found") tempBonus ++;
			if(PlayerPrefs.GetString("noslowmo"+i)=="yes") noSlowmo ++;
			if(PlayerPrefs.GetString("nohit"+i)=="yes") nohit ++;
		}
		
		if(tempSilver==4) ReportClass.ReportAchievement("achieve_15");
		if(tempGold==4) ReportClass.ReportAchievement("achieve_19");
		if(tempBonus==3) ReportClass.ReportAchievement("achieve_11");
		
		allTheSilvers+=tempSilver;
		allTheGolds+=tempGold;
		tempSilver = 0;
		tempGold = 0;
		tempBonus = 0;
		
		for(int i=13;i<16;i++)
		{
			if(PlayerPrefs.GetString(i.ToString())=="silver") tempSilver ++;
			if(PlayerPrefs.GetString(i.ToString())=="gold")
			{
				tempGold++;
				tempSilver ++;
			}
			if(PlayerPrefs.GetString("bonus"+i)=="found") tempBonus ++;
			if(PlayerPrefs.GetString("noslowmo"+i)=="yes") noSlowmo ++;
			if(PlayerPrefs.GetString("nohit"+i)=="yes") nohit ++;
		}
		
		if(tempSilver==3) ReportClass.ReportAchievement("achieve_16");
		if(tempGold==3) ReportClass.ReportAchievement("achieve_20");
		if(tempBonus==3) ReportClass.ReportAchievement("achieve_12");
		
		allTheSilvers+=tempSilver;
		allTheGolds+=tempGold;
		
		if(allTheSilvers==15) ReportClass.ReportAchievement("achieve_21");
		if(allTheGolds==15) ReportClass.ReportAchievement("achieve_22");
		if(noSlowmo==13) ReportClass.ReportAchievement("achieve_23");
		
		if(nohit>=5) ReportClass.ReportAchievement("achieve_1");
		if(nohit>=10) ReportClass.ReportAchievement("achieve_2");
		if(nohit>=15) ReportClass.ReportAchievement("achieve_3");
		
		print(nohit);
		if(MainMenu.levelNumber==16) ReportClass.ReportAchievement("achieve_24");
	}
	
	private void CheckEndlessAchievements()
	{
		if(MainMenu.levelName.Contains("Easy"))
		{
			if(score>20000) ReportClass.ReportAchievement("achieve_4");
			if(score>50000) ReportClass.ReportAchievement("achieve_5");
		}
		else if(MainMenu.levelName.Contains("Hard"))
		{
			if(score>20000) ReportClass.ReportAchievement("achieve_6");
			if(score>50000) ReportClass.ReportAchievement("achieve_7");
			if(score>100000) ReportClass.ReportAchievement("achieve_8");
		}
	}
	
	private void ButtonStart()
	{
		if(guiBonus!=null) 
			guiBonus.SetActiveRecursively(false);
		
		panelMgr.BringIn("PanelIngame");
		
		if(selectedChar=="garfield")
		{
			GameObject.Find("odie").SetActiveRecursively(false);
			myGarfield = GameObject.Find("garfield").GetComponent("GarfieldController") as GarfieldController;
			boots = GameObject.Find("rain_boots_garfield");
			coat = GameObject.Find("rain_coat_garfield");
			hat = GameObject.Find("rain_hat_garfield");
		}
		else
		{
			GameObject.Find("garfield").SetActiveRecursively(false);
			myGarfield = GameObject.Find("odie").GetComponent("GarfieldController") as GarfieldController;
			boots = GameObject.Find("rain_boots_odie");
			coat = GameObject.Find("rain_coat_odie");
			hat = GameObject.Find("rain_hat_odie");
		}
		
		if(!hasBoots)
			boots.active = false;
			
		if(!hasCoat)
			coat.active = false;
			
		if(!hasHat)
			hat.active = false;
			
		player = GameObject.Find(selectedChar);
		
		player.GetComponent<GarfieldController>().enabled = true;
		
		hipTrans = GameObject.FindGameObjectWithTag("Hip").transform;
		myText = GameObject.Find("IngameText").GetComponent("SpriteText") as SpriteText;
		textParticles = GameObject.Find("TextParticles").GetComponent("ParticleSystem") as ParticleSystem;
		TweenIngameText.textTrans = myText.transform;
		
		for(int i=0;i<5;i++)
		{
			buttonGlows[i].active = false;
		}
		
		if(PlayerPrefs.GetString("sound")=="on")
		{
			AudioListener.volume = 1;
		}
		
		levelMusic.Play();
		
		running = true;
	}
	
	private void ButtonGarfield()
	{
		ReportClass.FlurryLogEvent("selected_garfield");
		popupGarfieldLocked.SetActiveRecursively(false);
		currentPopup = null;
		
		if(MainMenu.lockedLevel > 5)
		{
			selectedChar = "garfield";
			BringStart();
		}
		else
		{
			popupGarfieldLocked.SetActiveRecursively(true);
			currentPopup = popupGarfieldLocked;
		}
	}
	
	private void ButtonGarfieldOK()
	{
		popupGarfieldLocked.SetActiveRecursively(false);
		currentPopup = null;
	}
	
	private void ButtonOdie()
	{
		ReportClass.FlurryLogEvent("selected_odie");
		popupGarfieldLocked.SetActiveRecursively(false);
		currentPopup = null;
		selectedChar = "odie";
		BringStart();
	}
	
	private void ButtonCharSelect()
	{
		panelMgr.BringIn("PanelCharSelect");
		
		if(guiBonus!=null) 
			guiBonus.SetActiveRecursively(false);
			
		if(MainMenu.levelNumber>0 && MainMenu.levelNumber<5 && MainMenu.lockedLevel<6)
		{
			GameObject g = GameObject.Find("Button3D_Garfield");
		}
		else
		{
			GameObject g = GameObject.Find("CharSelect_Garfield");
			g.active = false;
		}
	}
	
	private void BringStart()
	{
		panelMgr.BringIn("PanelStart");
		spriteCheck.active = false;
		
		for(int i=0;i<4;i++)
		{
			worldSprites[i] = GameObject.Find("SpriteWorld"+(i+1));
			
			if((MainMenu.levelNumber-1)/4!=i)
			{
				worldSprites[i].active = false;
			}
		}
		
		GameObject bonus = GameObject.FindWithTag("Bonus");
		
		if(bonus!=null)
		{
			if(guiBonus==null)
			{
				guiBonus = Instantiate(bonus,GameObject.Find("PositionBonus").transform.position,Quaternion.identity) as GameObject;
				foreach(Transform trans in guiBonus.transform)
				{
					if(trans.name!="Particle_GlowEffect") trans.gameObject.layer = 8;
				}
				guiBonus.transform.eulerAngles = new Vector3(0,0,340);
				guiBonus.transform.localScale = new Vector3(22*MainMenu.screenScale,22*MainMenu.screenScale,22*MainMenu.screenScale);
				
				if(PlayerPrefs.GetString("bonus"+MainMenu.levelNumber)=="found")
				{
					Destroy(bonus);
					spriteCheck.active = true;
				}
			}
			else
			{
				guiBonus.SetActiveRecursively(true);
			}
		}
		
		GameObject unlo1 = GameObject.Find("SpriteUnlockable1");
		GameObject unlo4 = GameObject.Find("SpriteUnlockable4");
		GameObject unlo5 = GameObject.Find("SpriteUnlockable5");
		GameObject unlo6 = GameObject.Find("SpriteUnlockable6");
		GameObject unlo8 = GameObject.Find("SpriteUnlockable8");
		GameObject unlo9 = GameObject.Find("SpriteUnlockable9");
		GameObject unlo10 = GameObject.Find("SpriteUnlockable10");
		GameObject unlo12 = GameObject.Find("SpriteUnlockable12");
		GameObject unlo13 = GameObject.Find("SpriteUnlockable13");
		GameObject unlo14 = GameObject.Find("SpriteUnlockable14");
		GameObject unlo15 = GameObject.Find("SpriteUnlockable15");
		GameObject unlo16 = GameObject.Find("SpriteUnlockable16");
		
		GameObject unloCheck2 = GameObject.Find("SpriteCheck2");
		GameObject unloCross = GameObject.Find("SpriteCross");
		GameObject unloCross2 = GameObject.Find("SpriteCross2");
		
		unlo1.active = false;
		unlo4.active = false;
		unlo5.active = false;
		unlo6.active = false;
		unlo8.active = false;
		unlo9.active = false;
		unlo10.active = false;
		unlo12.active = false;
		unlo13.active = false;
		unlo14.active = false;
		unlo15.active = false;
		unlo16.active = false;
		
		unloCross.active = false;
		unloCross2.active = false;
		
		unloCheck2.active = false;
		
		if(Application.loadedLevelName.Contains("Endless"))
		{
			unloCross.active = true;
			unloCross2.active = true;
			
			if(Application.loadedLevelName.Contains("Easy"))
			{
				startTextHead.Text = "ENDLESS EASY";
				startTextLocation.Text = "Highscore: "+PlayerPrefs.GetInt(MainMenu.levelName);
				startTextDescription.Text = "See how long you can keep Garfield and Odie safe from the bathing robot!";
			}
			else
			{
				startTextHead.Text = "ENDLESS HARD";
				startTextLocation.Text = "Highscore: "+PlayerPrefs.GetInt(MainMenu.levelName);
				startTextDescription.Text = "It seems the Bath-o-matic never gets tired. Garfield: It's my never-ending nightmare!";
			}
		}
		else
		{
			if(PlayerPrefs.GetString("bonus"+MainMenu.levelNumber)=="found")
			{
				gotCollected = 2;
			}
			else if(LevelsClass.levelCollectibles[MainMenu.levelNumber]==string.Empty)
			{
				gotCollected = 2;
			}
			else
			{
				gotCollected = 0;
			}
			
			startTextHead.Text = "LEVEL "+MainMenu.levelNumber;
			startTextDescription.Text = LevelsClass.levelTexts[MainMenu.levelNumber];
			startTextLocation.Text = locations[(MainMenu.levelNumber-1)/4];
			
			
			//CHECK FOR UNLOCKABLE
			if(LevelsClass.levelUnlocks[MainMenu.levelNumber]==string.Empty)
				unloCross2.active = true;
				
			if(LevelsClass.levelCollectibles[MainMenu.levelNumber]==string.Empty)
				unloCross.active = true;
			
			if(MainMenu.levelNumber==1)
			{
				unlo1.active = true;
				if(MainMenu.lockedLevel>=3)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==4)
			{
				unlo4.active = true;
				if(MainMenu.lockedLevel>=6)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==5)
			{
				unlo5.active = true;
				if(MainMenu.lockedLevel>=7)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==6)
			{
				unlo6.active = true;
				if(MainMenu.lockedLevel>=8)
				unloCheck2.active = true;
			}
	
			if(MainMenu.levelNumber==8)
			{
				unlo8.active = true;
				if(MainMenu.lockedLevel>=10)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==9)
			{
				unlo9.active = true;
				if(MainMenu.lockedLevel>=11)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==10)
			{
				unlo10.active = true;
				if(MainMenu.lockedLevel>=12)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==12)
			{
				unlo12.active = true;
				if(MainMenu.lockedLevel>=14)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==13)
			{
				unlo13.active = true;
				if(MainMenu.lockedLevel>=15)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==14)
			{
				unlo14.active = true;
				if(MainMenu.lockedLevel>=16)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==15)
			{
				unlo15.active = true;
				if(MainMenu.lockedLevel>=17)
				unloCheck2.active = true;
			}
			
			if(MainMenu.levelNumber==16)
			{
				unlo16.active = true;
				if(MainMenu.lockedLevel>=18)
				unloCheck2.active = true;
			}
		}
	}
	
	
	public static bool paused;
	private void ButtonPause()
	{
		if(Time.timeScale!=0)
		{
			panelIngame.SetActiveRecursively(false);
			panelMgr.BringIn("PanelPause");
			ReportClass.FlurryLogEvent("ButtonPause_pressed");
			cachedTimescale = Time.timeScale;
			Time.timeScale = 0;
			paused = true;
		}
	}
	
	private void ButtonResume()
	{
		panelMgr.BringIn("PanelIngame");
		panelIngame.SetActiveRecursively(true);
		ReportClass.FlurryLogEvent("ButtonResume_pressed");
		
		for(int i=0;i<5;i++)
		{
			buttonGlows[i].active = false;
		}
		
		for(int i=0;i<5;i++)
		{
			lifeSprites[i] = GameObject.Find("SpriteLife"+(i+1));
			
			if(i >= playerLives) 
				Destroy(lifeSprites[i]);
		}
	
		paused = false;
		Time.timeScale = cachedTimescale;
	}
	
	private void ButtonRetry()
	{
		if(guiBonus!=null) 
			guiBonus.SetActiveRecursively(false);
		
		popupLoading.SetActiveRecursively(true);
		currentPopup = null;
		
		ReportClass.FlurryLogEvent("ButtonRetry_pressed");
		
		if(showStory)
		{
			Application.LoadLevel("Scene_00_Story");
		}
		else
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	private void ButtonNext()
	{
		ReportClass.FlurryLogEvent("ButtonNext_pressed");
		failedCounter = 0;
		
		if(guiBonus!=null) 
			guiBonus.SetActiveRecursively(false);
		
		popupLoading.SetActiveRecursively(true);
		currentPopup = null;
		Destroy(myGarfield.gameObject);
		Destroy(GameObject.Find("Level_"+MainMenu.levelNumber));
		
		
		if(MainMenu.isCracked)
		Application.LoadLevel("Scene_00_Main");
		
		if(MainMenu.levelNumber<15) MainMenu.levelNumber++;
		
		MainMenu.levelName = "Scene_Level_"+MainMenu.levelNumber;
		
		if(showStory)
		{
			Application.LoadLevel("Scene_00_Story");
		}
		else
		{
			Application.LoadLevel(MainMenu.levelName);
		}
	}
	
	private void ButtonMenu()
	{
		ReportClass.FlurryLogEvent("ButtonMenu_pressed");
		failedCounter = 0;
		
		if(guiBonus!=null) 
			guiBonus.SetActiveRecursively(false);
		
		popupLoading.SetActiveRecursively(true);
		currentPopup = null;
		MainMenu.bringPlay = true;
		if(showStory)
		{
			toMenu = true;
			Application.LoadLevel("Scene_00_Story");
		}
		else
		{
			Application.LoadLevel("Scene_00_Main");
		}
	}
	
	private void ButtonFirstYes()
	{
		if(guiBonus!=null) 
			guiBonus.SetActiveRecursively(false);
			
		ReportClass.FlurryLogEvent("PopupFirstYes_pressed");
		firstPopup.SetActiveRecursively(false);
		currentPopup = null;
		popupLoading.SetActiveRecursively(true);
		MainMenu.selBonusPanel = "SubPanelWallpapers";
		MainMenu.bringBonus = true;
		Application.LoadLevel("Scene_00_Main");
	}
	private void ButtonFirstNo()
	{
		firstPopup.SetActiveRecursively(false);
		currentPopup = null;
		ReportClass.FlurryLogEvent("PopupFirstNo_pressed");
	}
	
	private void ButtonCollectibleYes()
	{
		if(guiBonus!=null) 
			guiBonus.SetActiveRecursively(false);
		
		ReportClass.FlurryLogEvent("PopupCollectibleYes_pressed");
		popupCollectible.SetActiveRecursively(false);
		currentPopup = null;
		popupLoading.SetActiveRecursively(true);
		MainMenu.selBonusPanel = "SubPanelCollectibles";
		MainMenu.bringBonus = true;
		Application.LoadLevel("Scene_00_Main");
	}
	private void ButtonCollectibleNo()
	{
		popupCollectible.SetActiveRecursively(false);
		currentPopup = null;
		ReportClass.FlurryLogEvent("PopupCollectibleNo_pressed");
	}
	
	
	private void ButtonLvl16OK()
	{
		popupLvl16.SetActiveRecursively(false);
		currentPopup = null;
	}
	
	
	private void ButtonRateYes()
	{
		ratePopup.SetActiveRecursively(false);
		currentPopup = null;
		ReportClass.FlurryLogEvent("Rate_yes");
		PlayerPrefs.SetString("rated","yes");
		Application.OpenURL("market://details?id=com.example.garfieldescape");
	}
	private void ButtonRateNo()
	{
		ratePopup.SetActiveRecursively(false);
		currentPopup = null;
		ReportClass.FlurryLogEvent("Rate_no");
	}
	
	
	private void OnApplicationFocus(bool focus)
	{
		//only send pause while in game
		if(!focus && running) ButtonPause();
	}
	
	
	private void ButtonSwing()
	{
		if(allowedButton=="swing")
		{
			allowedButton = "all";
			Time.timeScale = cachedTimescale;
			panelMgr.Dismiss();
			buttonGlows[4].active = false;
		}
		
		if(allowedButton=="all")
		{	
			GarfieldController.buttonSwing = true;
		}	
	}
	
	private void ButtonTube()
	{
		if(allowedButton=="tube")
		{
			allowedButton = "all";
			Time.timeScale = cachedTimescale;
			panelMgr.Dismiss();
			buttonGlows[3].active = false;
		}
	
		if(allowedButton=="all")
		{	
			GarfieldController.buttonTube = true;
		}
	}
	
	private void ButtonJump()
	{
		if(allowedButton=="jump")
		{
			allowedButton = "all";
			Time.timeScale = cachedTimescale;
			panelMgr.Dismiss();
			buttonGlows[0].active = false;
		}
	
		if(allowedButton=="all")
		{	
			GarfieldController.buttonJump = true;
		}
	}
	
	private void ButtonSlide()
	{
		if(allowedButton=="slide")
		{
			allowedButton = "all";
			Time.timeScale = cachedTimescale;
			panelMgr.Dismiss();
			buttonGlows[1].active = false;
		}
	
		if(allowedButton=="all")
		{	
			GarfieldController.buttonSlide = true;
		}
	}
	
	private void ButtonDive()
	{
		if(allowedButton=="dive")
		{
			allowedButton = "all";
			Time.timeScale = cachedTimescale;
			panelMgr.Dismiss();
			buttonGlows[2].active = false;
		}
		
		if(allowedButton=="all")
		{
			GarfieldController.buttonDive = true;
		}
	}
	
	private void Button1()
	{
		GarfieldController.currentButton = -2;
	}
	
	private void Button2()
	{
		GarfieldController.currentButton = -1;
	}
	
	private void Button3()
	{
		GarfieldController.currentButton = 0;
	}
	
	private void Button4()
	{
		GarfieldController.currentButton = 1;
	}
	
	private void Button5()
	{
		GarfieldController.currentButton = 2;
	}
}
