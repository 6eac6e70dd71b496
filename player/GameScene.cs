// The scene and prefabs that the game's scripts expect, built as the Unity editor's scene and the
// inspector would hold them: objects, tags, names, field values and the buttons' onClick lists.
// Art and sounds are blank placeholders; the 60 level prefabs come from src/Levels.txt.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's whole scene in code and keeps the references that the player reads back. Build
/// makes an instance and Make creates the controller, board, audio, camera, walls, kill zone, the
/// canvas with its menus and in-game panels, and finally the brick, paddle, ball, effect, power-up
/// and level prefabs. Make creates the controller, DJ and ad handler before the canvas, because the
/// canvas's buttons bind their methods as listeners and assign fields on them. Buttons get their
/// onClick lists through MakeButton, often from Show closures that switch one object on or off.
/// Every object made by Panel is recorded in panels, so the player can report which are open. Level
/// prefabs are read from Levels.txt, where each Legend character selects a brick type.
/// </summary>
public class GameScene
{
	/// <summary>
	/// The characters of Levels.txt: index = preFabs.bricks type, 0 = empty.
	/// </summary>
	public const string Legend = ".123456789ABCDEFGHIJKL";

	/// <summary>
	/// Twenty-three names, indexed by power code 0 to 22; each one names a power-up prefab and its
	/// sprite, and the count matches the 23 slots of controller.Powers.
	/// </summary>
	public static readonly string[] PowerNames = { "none", "paddle grows", "paddle shrinks", "paddle halves",
		"magnet", "lasers", "penetrating balls", "fire balls", "slow balls", "fast balls", "small balls",
		"big balls", "split in two", "split in eight", "set off explosives", "multiply explosives", "zap",
		"falling bricks", "lose a life", "extra life", "warp", "1 gem", "5 gems" };

	public GameController controller;
	public TouchPad touchPad;
	public Camera camera;
	public DJ dj;
	public AdHandler ads;
	public SpriteRenderer background;
	public GameObject canvas, worlds, blackBack, touchArea, highScores;
	public BorderResizer[] borders;
	/// <summary>
	/// One panel per world, written by MakeChapter at index world - 1 and read by the player to
	/// report scroll positions.
	/// </summary>
	public readonly GameObject[] chapters = new GameObject[3];
	/// <summary>
	/// Holds every object made by Panel, plus the worlds container and the pause button, which are
	/// added by hand.
	/// </summary>
	public readonly List<GameObject> panels = new List<GameObject>();

	public static GameScene Build(bool launchVersion)
	{
		GameScene scene = new GameScene();
		scene.Make(launchVersion);
		return scene;
	}

	/// <summary>
	/// The controller is created first because the canvas assigns its panels, and the DJ and ad
	/// handler exist before MakeCanvas because the music and sound buttons bind dj methods and the
	/// gem video fetcher is stored on ads.
	/// </summary>
	void Make(bool launchVersion)
	{
		GoogleAnalyticsV3 analytics = new GameObject("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
		controller = new GameObject("GameController").AddComponent<GameController>();
		GameObject boardObject = new GameObject("BoardManager");
		boardObject.tag = "BoardManager";
		BoardManager board = boardObject.AddComponent<BoardManager>();
		SeedGenerator seeds = boardObject.AddComponent<SeedGenerator>();
		new GameObject("PowerUpDrops").AddComponent<PowerUpDrops>();
		MakeDJ();
		ads = new GameObject("AdHandler").AddComponent<AdHandler>();
		ads.AdmobId = "interstitial-unit";
		MakeBackground();
		GameObject cameraObject = new GameObject("Main Camera");
		camera = cameraObject.AddComponent<Camera>();
		// With a half-height of 15 world units the view spans y from -15 to 15, inside the top
		// wall at 17.5 and the kill zone at -19.5.
		camera.orthographicSize = 15;
		CameraResize cameraResize = cameraObject.AddComponent<CameraResize>();
		cameraObject.AddComponent<CameraAdjustment>();
		// The paddle keeps within the top wall's scale (46 wide); the side walls stand a ball's width
		// further out, and the top wall's collider reaches them.
		MakeWall("Left Wall", "Border", new Vector3(-24.5f, 0, 0), new Vector3(1, 40, 1));
		// Each side wall is 1 unit wide at x = ±24.5, so its inner face is at ±24.
		MakeWall("Right Wall", "Border", new Vector3(24.5f, 0, 0), new Vector3(1, 40, 1));
		// The top wall's scale of 46 spans x from -23 to 23, but a collider size of 48/46
		// multiplied by that scale gives 48 units, from -24 to 24, which meets both side walls'
		// inner faces.
		MakeWall("Top Wall", "NBorder", new Vector3(0, 17.5f, 0), new Vector3(46, 1, 1)).GetComponent<BoxCollider2D>().size = new Vector2(48 / 46f, 1);
		GameObject killZone = new GameObject("Kill Zone");
		// At y = -19.5 with a height of 2 the zone spans -20.5 to -18.5, and its width of 47.9
		// fits just inside the 48 units between the side walls.
		killZone.transform.position = new Vector3(0, -19.5f, 0);
		killZone.transform.localScale = new Vector3(47.9f, 2, 1);
		killZone.AddComponent<BoxCollider2D>();
		// A resting body, so that the falling power-ups, which have none, trigger it.
		killZone.AddComponent<Rigidbody2D>();
		killZone.AddComponent<DeathByTouch>();

		// The canvas is built here because its borders need the CameraResize component made above.
		MakeCanvas(cameraResize);

		board.preFabs = new BoardManager.PreFabs();
		// Slot 0 stays null, since type 0 is the empty cell '.' of Legend.
		board.preFabs.bricks = new GameObject[22];
		for (int type = 1; type < 22; type++)
			board.preFabs.bricks[type] = BrickPrefab(type);
		board.preFabs.paddle = PaddlePrefab();
		board.preFabs.ball = BallPrefab();
		seeds.levels = LevelPrefabs();

		controller.isLaunchVersion = launchVersion;
		controller.googleAnalytics = analytics;
		// Index 0 holds the fire explosion and index 1 the death explosion.
		controller.Explosion = new GameObject[] { EffectPrefab("Fire Explosion"), EffectPrefab("Death Explosion") };
		controller.Powers = new GameObject[23];
		// Code 0 ("none") also gets a prefab, so every code from 0 to 22 has one.
		for (int code = 0; code < 23; code++)
			controller.Powers[code] = PowerPrefab(code);
	}

	/// <summary>
	/// The DJ object gets its own AudioSource, and a separate child source, Music, whose clip name
	/// the player prints on every screen.
	/// </summary>
	void MakeDJ()
	{
		GameObject djObject = new GameObject("DJ");
		djObject.AddComponent<AudioSource>();
		dj = djObject.AddComponent<DJ>();
		dj.Music = Child(djObject, "Music", Vector3.zero).AddComponent<AudioSource>();
		dj.MenuMusic = new AudioClip("menu music", 120);
		dj.IngameMusic = new AudioClip("in-game music", 120);
		dj.NormalBrickHit = new AudioClip("brick hit", 0.2f);
		dj.ArmoredBrickHit = new AudioClip("armor hit", 0.2f);
		dj.Resist = new AudioClip("resist", 0.2f);
		dj.ExplosionBrick = new AudioClip("explosion", 0.5f);
		dj.Fireball = new AudioClip("fireball", 0.5f);
		dj.DeathSound = new AudioClip("death", 1);
		dj.GameOverSound = new AudioClip("game over", 2);
		dj.LevelClearSound = new AudioClip("level clear", 2);
		// Four named mixer snapshots; the player prints the current snapshot's name when one is
		// set.
		dj.AllSound = new AudioMixerSnapshot("AllSound");
		dj.MusicMuted = new AudioMixerSnapshot("MusicMuted");
		dj.SfxMuted = new AudioMixerSnapshot("SfxMuted");
		dj.AllMuted = new AudioMixerSnapshot("AllMuted");
	}

	/// <summary>
	/// The art array has seven entries: indices 0 to 5 are "background 1" to "background 6", and
	/// index 6 is the menu background, which is shown at start.
	/// </summary>
	void MakeBackground()
	{
		GameObject backgroundObject = new GameObject("Background");
		background = backgroundObject.AddComponent<SpriteRenderer>();
		BackGroundChanger changer = backgroundObject.AddComponent<BackGroundChanger>();
		changer.BackGroundArt = new Sprite[7];
		for (int i = 0; i < 6; i++)
			changer.BackGroundArt[i] = Art("background " + (i + 1), 1, 1);
		changer.BackGroundArt[6] = Art("menu background", 1, 1);
		background.sprite = changer.BackGroundArt[6];
	}

	/// <summary>
	/// The BoxCollider2D keeps its default size and scales with the transform, so the scale
	/// argument also sets the wall's collision extent.
	/// </summary>
	static GameObject MakeWall(string name, string tag, Vector3 position, Vector3 scale)
	{
		GameObject wall = new GameObject(name);
		wall.tag = tag;
		wall.transform.position = position;
		wall.transform.localScale = scale;
		wall.AddComponent<BoxCollider2D>();
		wall.AddComponent<Wall>();
		return wall;
	}

	void MakeCanvas(CameraResize cameraResize)
	{
		canvas = Ui("Canvas", null);
		Pauser pauser = canvas.AddComponent<Pauser>();
		// Two borders: index 0 is the left one (isLeft true) and index 1 the right; both are sized
		// through the camera's CameraResize, and the player reports their widths.
		borders = new BorderResizer[2];
		for (int i = 0; i < 2; i++) {
			GameObject border = Ui(i == 0 ? "Left Border" : "Right Border", canvas);
			border.AddComponent<Image>().sprite = Art("border", 1, 1);
			borders[i] = border.AddComponent<BorderResizer>();
			borders[i].isLeft = i == 0;
			borders[i].Camera = cameraResize;
		}

		GameObject menu = Panel("MainMenu", canvas);
		controller.MainMenu = menu;
		Label("GemCount", menu, "").gameObject.AddComponent<GemCountRenamer>();
		Button videoButton = MakeButton("Gem Video", menu);
		videoButton.image.sprite = Art("video available", 1, 1);
		GemVideoFetcher fetcher = videoButton.gameObject.AddComponent<GemVideoFetcher>();
		// The fetcher gets the button, both of its looks and the RemainingTime label, which starts
		// hidden; the ad handler keeps the same fetcher.
		videoButton.onClick.AddListener(fetcher.LookForVideo);
		ads.gemVideofetch = fetcher;
		fetcher.VideoButton = videoButton;
		fetcher.VideoAvaibleImage = videoButton.image.sprite;
		fetcher.VideoUnavaibleImage = Art("video unavailable", 1, 1);
		fetcher.RemainingTime = Label("RemainingTime", videoButton.gameObject, "", false).gameObject;

		Button music = MakeButton("Music", menu);
		MusicButtonFader musicFader = music.gameObject.AddComponent<MusicButtonFader>();
		musicFader.MusicOn = Art("music on", 1, 1);
		musicFader.MusicOff = Art("music off", 1, 1);
		musicFader.MusicText = Label("MusicText", music.gameObject, "");
		// UnityEvent listeners run in the order they were added, so the DJ switches the music
		// before the fader updates the button's look; the sound button below works the same way.
		music.onClick.AddListener(dj.ReverseMusic);
		music.onClick.AddListener(musicFader.Change);
		Button sound = MakeButton("Sound", menu);
		SFXButtonFader soundFader = sound.gameObject.AddComponent<SFXButtonFader>();
		soundFader.SoundOn = Art("sound on", 1, 1);
		soundFader.SoundOff = Art("sound off", 1, 1);
		soundFader.SoundText = Label("SoundText", sound.gameObject, "");
		sound.onClick.AddListener(dj.ReverseSfx);
		sound.onClick.AddListener(soundFader.Change);
		Button facebook = MakeButton("Facebook", menu);
		facebook.onClick.AddListener(facebook.gameObject.AddComponent<FacebookLink>().OpenFaceBookPage);

		// The score panel is a child of the main menu and starts hidden; it must exist before
		// ScoreColumn runs, because ScoreColumn parents each column to highScores.
		highScores = Panel("HighScorePanel", menu);
		ScoreSequencer sequencer = highScores.AddComponent<ScoreSequencer>();
		sequencer.AlltimePanel = ScoreColumn("All Time", 0);
		sequencer.WeeklyPrinter = ScoreColumn("Weekly", 1);
		sequencer.DailyPrinter = ScoreColumn("Daily", 2);
		MakeButton("Close Scores", highScores, Show(highScores, false));
		// Opening shows the panel first and then asks the sequencer to fill the three columns.
		MakeButton("High Scores", menu, Show(highScores, true), sequencer.SequenceTheScore);

		// Worlds is made with Ui rather than Panel, so it starts visible, but it is added to
		// panels so that its state is still reported.
		worlds = Ui("Worlds", menu);
		panels.Add(worlds);
		// Sized before the loop, because each MakeChapter call writes its content at index world -
		// 1.
		controller.ScrollAreas = new GameObject[3];
		for (int world = 1; world <= 3; world++)
			MakeChapter(world, menu);

		// BlackBack and GemWin are children of the canvas, not of the menu, so they can show while
		// the menu is hidden.
		blackBack = Panel("BlackBack", canvas);
		blackBack.AddComponent<Image>();
		fetcher.BlackBack = blackBack;
		controller.BlackBack = blackBack;
		GameObject gemWin = Panel("GemWin", canvas);
		Label("GemWinText", gemWin, "Gems for you!");
		fetcher.GemWin = gemWin;
		// The three reward labels start hidden; the Collect button hides all of them again
		// together with the panel and the black backdrop.
		fetcher.GemWin2 = Label("GemWin2", gemWin, "+2 gems", false).gameObject;
		fetcher.GemWin3 = Label("GemWin3", gemWin, "+3 gems", false).gameObject;
		fetcher.GemWin4 = Label("GemWin4", gemWin, "+4 gems", false).gameObject;
		MakeButton("Collect", gemWin, Show(gemWin, false), Show(fetcher.GemWin2, false), Show(fetcher.GemWin3, false),
			Show(fetcher.GemWin4, false), Show(blackBack, false));

		MakeInGame(pauser);
	}

	/// <summary>
	/// Builds one world's hidden chapter panel, with 20 level buttons in its Content, and that
	/// world's button in the worlds list. The world button hands its chapter and the worlds list to
	/// a WorldLocker, while Back reverses the switch directly with two Show actions.
	/// </summary>
	void MakeChapter(int world, GameObject menu)
	{
		GameObject chapter = Panel("Chapter " + world, menu);
		chapters[world - 1] = chapter;
		GameObject content = Ui("Content", chapter);
		controller.ScrollAreas[world - 1] = content;
		// Each level button gets two empty labels, an image with a bordered child image and a grey
		// foreground image, all drawn in this order.
		for (int level = 1; level <= 20; level++) {
			Button levelButton = MakeButton("Level " + level, content);
			levelButton.gameObject.AddComponent<LevelRenamer>();
			Label("LevelText", levelButton.gameObject, "");
			Label("PlayText", levelButton.gameObject, "");
			GameObject image = Ui("LevelImage", levelButton.gameObject);
			image.AddComponent<Image>();
			Ui("Border", image).AddComponent<Image>();
			Ui("GreyForeGround", levelButton.gameObject).AddComponent<Image>();
		}
		MakeButton("Back", chapter, Show(chapter, false), Show(worlds, true));

		Button worldButton = MakeButton("World No. " + world, worlds);
		WorldLocker locker = worldButton.gameObject.AddComponent<WorldLocker>();
		locker.ButtonPressActivatedItems = new GameObject[] { chapter };
		locker.ButtonPressDeactivatedItems = new GameObject[] { worlds };
		worldButton.onClick.AddListener(locker.ButtonPressed);
		Ui("LockImage", worldButton.gameObject).AddComponent<Image>().sprite = Art("lock", 1, 1);
		Label("PlayText", worldButton.gameObject, "");
	}

	/// <summary>
	/// Column 0 is all time, 1 weekly and 2 daily; each column holds five Text children, named for
	/// example "Weekly 1" to "Weekly 5".
	/// </summary>
	ScorePrinter ScoreColumn(string name, int column)
	{
		ScorePrinter printer = Ui(name, highScores).AddComponent<ScorePrinter>();
		printer.column = column;
		printer.childTexts = new Text[5];
		for (int i = 0; i < 5; i++)
			printer.childTexts[i] = Label(name + " " + (i + 1), printer.gameObject, "");
		return printer;
	}

	void MakeInGame(Pauser pauser)
	{
		// The life display and the score label start hidden, and the controller receives both as
		// its in-game GUI.
		GameObject life = Ui("LifeGui", canvas, false);
		LifeSystem lifeSystem = life.AddComponent<LifeSystem>();
		lifeSystem.lifebar1 = LifeIcon(life, 1);
		lifeSystem.lifebar2 = LifeIcon(life, 2);
		lifeSystem.lifebar3 = LifeIcon(life, 3);
		lifeSystem.lifetxt = Label("LifeText", life, "").gameObject;
		Text scoreLabel = Label("ScoreText", canvas, "", false);
		scoreLabel.gameObject.AddComponent<Animator>();
		// The score script and the touch pad hold references to each other, set below once both
		// exist.
		Score score = scoreLabel.gameObject.AddComponent<Score>();
		controller.lifeGui = life;
		controller.ScoreText = scoreLabel.gameObject;
		controller.InGameGui = new GameObject[] { life, scoreLabel.gameObject };

		touchArea = Panel("TouchArea", canvas);
		touchArea.AddComponent<Image>();
		touchPad = touchArea.AddComponent<TouchPad>();
		touchPad.ScoreTextScript = score;
		// This adds a ScreenAdjuster to the touch area.
		touchPad.smoothing = 1;
		// Scaled to the screen's pixels, so the touch pad covers the whole screen.
		touchArea.AddComponent<ScreenAdjuster>();
		score.touchAreaScript = touchPad;
		controller.TouchArea = touchArea;

		GameObject pauseButton = MakeButton("Pause", canvas).gameObject;
		// The pause button starts hidden and is tracked in panels, so the screen listing shows
		// when it appears.
		pauseButton.SetActive(false);
		panels.Add(pauseButton);
		controller.PauseButton = pauseButton;
		GameObject pausePanel = Panel("PausePanel", canvas);
		Label("PausedText", pausePanel, "Paused");
		MakeButton("Continue", pausePanel, pauser.ContinueGame, Show(pausePanel, false), Show(pauseButton, true));
		// Pausing stops the game, opens the pause panel and hides the pause button; Continue, made
		// just above, undoes these three steps in the same order.
		pauseButton.GetComponent<Button>().onClick.AddListener(pauser.StopGame);
		pauseButton.GetComponent<Button>().onClick.AddListener(Show(pausePanel, true));
		pauseButton.GetComponent<Button>().onClick.AddListener(Show(pauseButton, false));

		GameObject levelClear = Panel("LevelClearPanel", canvas);
		Label("LevelClearText", levelClear, "Level Cleared!");
		MakeButton("Next", levelClear, controller.NextLevel);
		MakeButton("Main Menu", levelClear, controller.ReturnMainMenu);
		controller.LevelClearPanel = levelClear;

		GameObject gemContinue = Panel("GameOverPanel", canvas);
		Label("ContinueText", gemContinue, "Continue with 3 lives for 5 gems?");
		Label("RemainingGem", gemContinue, "").gameObject.AddComponent<RemainingGem>();
		// The four Show actions run first and GemContinue.ButtonPressed, added on the next line,
		// runs last.
		Button continueButton = MakeButton("Use Gems", gemContinue, Show(gemContinue, false), Show(blackBack, false),
			Show(touchArea, true), Show(pauseButton, true));
		continueButton.onClick.AddListener(continueButton.gameObject.AddComponent<GemContinue>().ButtonPressed);
		// Give Up and No Thanks both close the panel and the backdrop before handing over to
		// controller.CheckLife.
		MakeButton("Give Up", gemContinue, Show(gemContinue, false), Show(blackBack, false), controller.CheckLife);
		controller.GameOverPanel = gemContinue;

		GameObject video = Panel("VideoPanel", canvas);
		Label("VideoText", video, "Watch a video for one more life?");
		// Watch Video restores the in-game view before ads.ShowRewarded is called, because
		// listeners run in the order added.
		MakeButton("Watch Video", video, Show(video, false), Show(blackBack, false), Show(touchArea, true),
			Show(pauseButton, true), ads.ShowRewarded);
		MakeButton("No Thanks", video, Show(video, false), Show(blackBack, false), controller.CheckLife);
		controller.VideoPanel = video;
	}

	static GameObject LifeIcon(GameObject life, int number)
	{
		GameObject icon = Ui("Life " + number, life);
		icon.AddComponent<Image>().sprite = Art("life", 1, 1);
		return icon;
	}

	/// <summary>
	/// Names the prefab after the type's Legend character, so type 17 gives "Brick H", and chooses
	/// the behaviour component by type: 21 Explosive, 15 Ghost, 19 SemiDestructible, 20
	/// Indestructible, 13, 14 and 16 to 18 Armor, and every other type a plain Brick. The 2.5 by 1
	/// sprite matches the 2.5-unit column and 1-unit row spacing of the level grid.
	/// </summary>
	GameObject BrickPrefab(int type)
	{
		GameObject brick = Engine.Prefab("Brick " + Legend[type]);
		brick.tag = "Brick";
		brick.AddComponent<BrickType>().type = (byte)type;
		brick.AddComponent<BoxCollider2D>();
		SpriteChild(brick, Art("brick " + Legend[type], 2.5f, 1));
		if (type == 21) {
			brick.AddComponent<Explosive>();
		} else if (type == 15) {
			brick.AddComponent<Ghost>();
		} else if (type == 19) {
			SemiDestructible semi = brick.AddComponent<SemiDestructible>();
			semi.yellow = Art("semi zapped", 2.5f, 1);
			semi.indesYellow = Art("semi hard", 2.5f, 1);
		} else if (type == 20) {
			brick.AddComponent<Indestructible>().yellow = Art("indestructible zapped", 2.5f, 1);
		} else if (type == 13 || type == 14 || (type >= 16 && type <= 18)) {
			Armor armor = brick.AddComponent<Armor>();
			armor.Armor1 = Art("armor cracked", 2.5f, 1);
			armor.Grey = Art("armor grey", 2.5f, 1);
		} else {
			brick.AddComponent<Brick>();
		}
		return brick;
	}

	static GameObject PaddlePrefab()
	{
		GameObject paddle = Engine.Prefab("Paddle");
		paddle.tag = "Paddle";
		paddle.transform.position = new Vector3(0, -15, 0);
		paddle.AddComponent<Rigidbody2D>();
		// 5 * 102/105 is about 4.86 wide and 15/17 about 0.88 high, slightly smaller than the 5 by
		// 1 sprite.
		paddle.AddComponent<BoxCollider2D>().size = new Vector2(5 * 102f / 105f, 15f / 17f);
		// One AudioSource is shared by PaddleControl and PaddleCollider.
		AudioSource audio = paddle.AddComponent<AudioSource>();
		paddle.AddComponent<ResizeCollider>();
		PaddleControl control = paddle.AddComponent<PaddleControl>();
		control.speed = 10;
		control.bolt = LaserPrefab();
		control.lazerClip = new AudioClip("laser", 0.2f);
		control.audioS = audio;
		PaddleCollider collider = paddle.AddComponent<PaddleCollider>();
		collider.Hit = new AudioClip("paddle hit", 0.2f);
		collider.PowerDown = new AudioClip("power down", 0.5f);
		collider.Money = new AudioClip("money", 0.5f);
		collider.audioS = audio;
		SpriteChild(paddle, Art("paddle", 5, 1));
		GameObject lasers = Child(paddle, "Lasers", Vector3.zero);
		lasers.AddComponent<SpriteRenderer>().sprite = Art("laser guns", 5, 1);
		// The laser guns start hidden; the two spawn points sit 2 units left and right of centre
		// and 1 unit up.
		lasers.SetActive(false);
		Child(paddle, "LazerLeftSpawn", new Vector3(-2, 1, 0));
		Child(paddle, "LazerRightSpawn", new Vector3(2, 1, 0));
		return paddle;
	}

	/// <summary>
	/// Builds the bolt prefab that PaddleControl holds; it deals damage 1 and its Mover's Y is 20,
	/// against -4 on the power-ups.
	/// </summary>
	static GameObject LaserPrefab()
	{
		GameObject bolt = Engine.Prefab("Lazer");
		bolt.tag = "Lazer";
		bolt.AddComponent<LazerProps>().damage = 1;
		Mover mover = bolt.AddComponent<Mover>();
		mover.Y = 20;
		bolt.AddComponent<Rigidbody2D>();
		bolt.AddComponent<BoxCollider2D>();
		bolt.AddComponent<ResizeCollider>();
		SpriteChild(bolt, Art("laser bolt", 0.3f, 1));
		return bolt;
	}

	static GameObject BallPrefab()
	{
		GameObject ball = Engine.Prefab("Ball");
		ball.tag = "Ball";
		// Starts 7 units above the paddle's y of -15, at 0.6 of full size; the player reports this
		// scale as the ball's size.
		ball.transform.position = new Vector3(0, -8, 0);
		ball.transform.localScale = new Vector3(0.6f, 0.6f, 1);
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<CircleCollider2D>();
		ball.AddComponent<ResizeCollider>();
		BallControl control = ball.AddComponent<BallControl>();
		control.speed = 1.7f;
		control.damage = 1;
		control.fireSprite = Art("fireball", 1, 1);
		SpriteChild(ball, Art("ball", 1, 1));
		return ball;
	}

	static GameObject PowerPrefab(int code)
	{
		// The name joins the code with its entry in PowerNames, for example "Power-up 5 (lasers)",
		// and the player strips "(Clone)" from instances' names when it lists them.
		GameObject power = Engine.Prefab("Power-up " + code + " (" + PowerNames[code] + ")");
		power.tag = "PowerUp";
		power.AddComponent<PowerType>().PowerCode = code;
		power.AddComponent<Mover>().Y = -4;
		power.AddComponent<Spinner>();
		power.AddComponent<CircleCollider2D>();
		power.AddComponent<ResizeCollider>();
		SpriteChild(power, Art(PowerNames[code], 1.5f, 1.5f));
		return power;
	}

	static GameObject EffectPrefab(string name)
	{
		GameObject effect = Engine.Prefab(name);
		// The sprite has the effect's own name and a size of 3 by 3.
		effect.AddComponent<SpriteRenderer>().sprite = Art(name, 3, 3);
		effect.AddComponent<DestroyTime>();
		return effect;
	}

	/// <summary>
	/// Level prefabs hold one child a brick, tagged Brick, carrying its type at its grid position.
	/// </summary>
	static GameObject[] LevelPrefabs()
	{
		// Lines that are blank or start with '#' are skipped; a line starting "Level" opens a new
		// prefab with that line as its name and resets the row count; every other line is one grid
		// row. Row numbers grow even for rows with no bricks, so a line of dots moves the rows
		// after it down by one.
		List<GameObject> levels = new List<GameObject>();
		GameObject level = null;
		int row = 0;
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Levels.txt"))) {
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			if (line.StartsWith("Level")) {
				level = Engine.Prefab(line);
				levels.Add(level);
				row = 0;
				continue;
			}
			for (int column = 0; column < line.Length; column++) {
				int type = Legend.IndexOf(line[column]);
				if (type > 0) {
					// Column c and row r map to x = -25.5 + 2.5c and y = 16.5 - r; for example,
					// column 0 row 0 lands at (-25.5, 16.5) and column 17 row 3 at (17, 13.5). The
					// player reverses this mapping to redraw the grid.
					GameObject brick = Child(level, "Brick", new Vector3(-25.5f + 2.5f * column, 16.5f - row, 0));
					brick.tag = "Brick";
					brick.AddComponent<BrickType>().type = (byte)type;
				}
			}
			row++;
		}
		return levels.ToArray();
	}

	static Sprite Art(string name, float width, float height)
	{
		// Each sprite carries only a name and a size; the player identifies hit bricks and button
		// looks by this name.
		return new Sprite(name, new Vector2(width, height));
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		// Passing false keeps the child's local transform, so the next line places it relative to
		// the parent.
		child.transform.SetParent(parent.transform, false);
		child.transform.localPosition = localPosition;
		return child;
	}

	static void SpriteChild(GameObject parent, Sprite sprite)
	{
		Child(parent, "Sprite", Vector3.zero).AddComponent<SpriteRenderer>().sprite = sprite;
	}

	static GameObject Ui(string name, GameObject parent, bool active = true)
	{
		// UI elements get a RectTransform; a null parent, as for the canvas, leaves the element at
		// the root.
		GameObject element = new GameObject(name, typeof(RectTransform));
		if (parent != null)
			element.transform.SetParent(parent.transform, false);
		element.SetActive(active);
		return element;
	}

	/// <summary>
	/// Panels start hidden; the scripts and the buttons show them.
	/// </summary>
	GameObject Panel(string name, GameObject parent)
	{
		// Recorded in panels so its active state appears in the screen listing.
		GameObject panel = Ui(name, parent, false);
		panels.Add(panel);
		return panel;
	}

	static Text Label(string name, GameObject parent, string text, bool active = true)
	{
		Text label = Ui(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Every button gets an Image first, which becomes button.image, and its listeners are added in
	/// argument order, which is also the order they run in.
	/// </summary>
	static Button MakeButton(string name, GameObject parent, params UnityAction[] onClick)
	{
		GameObject element = Ui(name, parent);
		element.AddComponent<Image>();
		Button button = element.AddComponent<Button>();
		foreach (UnityAction call in onClick)
			button.onClick.AddListener(call);
		return button;
	}

	static UnityAction Show(GameObject element, bool active)
	{
		// Each call returns its own closure over one object and one flag, so a button can list
		// several of them to switch several objects.
		return () => element.SetActive(active);
	}
}
