// The Unity player's part: runs the engine stand-in's frame loop, turns typed commands into what a
// touch screen and a back key deliver, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the scene from text commands and prints text snapshots of it. Main reads the options,
/// Start builds and loads the scene and runs one frame, and then each input line goes through
/// Execute, which sets Input.touches and delivers any pointer events or button clicks within a
/// single Engine.Frame. Between commands, finger and fingerDown hold the simulated touch: touch
/// sets both, drag moves x, and release clears the flag. Screen walks only the active part of the
/// canvas, then finds bricks, paddles, balls, power-ups and bolts by tag, mapping brick positions
/// back onto the level grid.
/// </summary>
public class Player
{
	public readonly GameScene scene;
	/// <summary>
	/// Screen pixels; touch sets y to half the screen height, and only x changes afterwards.
	/// </summary>
	Vector2 finger;
	bool fingerDown;

	public Player(GameScene scene)
	{
		this.scene = scene;
	}

	/// <summary>
	/// Any unknown option, or --prefs or --screen without a value, prints the usage and exits with
	/// 2.
	/// </summary>
	public static int Main(string[] args)
	{
		bool launchVersion = false;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--prefs" && i + 1 < args.Length)
				PlayerPrefs.path = args[++i];
			else if (args[i] == "--launch-version")
				launchVersion = true;
			else if (args[i] == "--screen" && i + 1 < args.Length) {
				string[] size = args[++i].Split('x');
				// "1080x1920", for example, splits into 1080 and 1920.
				UnityEngine.Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
			} else {
				Console.Error.WriteLine("usage: dotnet run --project player [-- --prefs FILE] [--screen WIDTHxHEIGHT] [--launch-version]");
				return 2;
			}
		}
		Player player = Start(launchVersion);
		Console.WriteLine(player.Screen());
		string line;
		// Blank lines and lines starting with '#' are skipped; each command is echoed, and the
		// screen is printed only while the game is still running.
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			bool running = player.Execute(line);
			if (running)
				Console.WriteLine(player.Screen());
			if (!running || line == "quit")
				break;
		}
		Engine.Quit();
		Console.WriteLine("[the application has quit]");
		// The exit code is 0 only when the engine recorded no errors.
		return Engine.Errors.Count == 0 ? 0 : 1;
	}

	/// <summary>
	/// Builds the scene, loads it and runs its first frame.
	/// </summary>
	public static Player Start(bool launchVersion)
	{
		// Reset runs before the scene is built, and LoadScene after it, followed by one frame.
		Engine.Reset();
		Player player = new Player(GameScene.Build(launchVersion));
		Engine.LoadScene();
		Engine.Frame();
		return player;
	}

	/// <summary>
	/// Runs one command; false once the game has asked to quit or the command is quit.
	/// </summary>
	public bool Execute(string line)
	{
		// The first word is the command and the trimmed rest is the argument, so "click Level 3"
		// targets the button named "Level 3".
		string command = line.Split(' ')[0];
		string argument = line.Substring(command.Length).Trim();
		float number = 0;
		// Numbers use the invariant culture, so "wait 0.5" parses the same on every locale; a bad
		// number prints a hint and returns true, so the session continues.
		if ((command == "touch" || command == "drag" || command == "wait") && !float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			return Say("(" + command + " takes a number)");
		switch (command) {
		case "click":
			// Picks the first match in hierarchy order among enabled buttons in active subtrees,
			// so a name such as "Back" reaches only the open chapter's button.
			List<Button> buttons = ActiveButtons().FindAll(b => b.name == argument);
			if (buttons.Count == 0)
				return Say("(no active button named \"" + argument + "\")");
			Frame(TouchPhase.Stationary, () => buttons[0].onClick.Invoke());
			break;
		case "touch":
			finger = new Vector2(number, UnityEngine.Screen.height / 2f);
			fingerDown = true;
			Frame(TouchPhase.Began, () => Pointer<IPointerDownHandler>(h => h.OnPointerDown(Data())));
			break;
		case "drag":
			if (!fingerDown)
				return Say("(touch first)");
			finger.x += number;
			Frame(TouchPhase.Moved, () => Pointer<IDragHandler>(h => h.OnDrag(Data())));
			break;
		case "release":
			if (!fingerDown)
				return Say("(touch first)");
			Frame(TouchPhase.Ended, () => Pointer<IPointerUpHandler>(h => h.OnPointerUp(Data())));
			// The flag is cleared only after the frame, so the Ended touch still appears in
			// Input.touches during it.
			fingerDown = false;
			break;
		case "wait":
			// The number of frames is seconds divided by the frame time, rounded; for example, 1
			// second at a deltaTime of 0.02 runs 50 frames, stopping early if the game asks to
			// quit.
			int frames = (int)Math.Round(number / Time.deltaTime);
			for (int i = 0; i < frames && !Engine.QuitRequested; i++)
				Frame(TouchPhase.Stationary, null);
			break;
		case "key":
			// The key is held for exactly one frame.
			Input.SetKey(argument, true);
			Frame(TouchPhase.Stationary, null);
			Input.SetKey(argument, false);
			break;
		case "quit":
			return false;
		default:
			return Say("(commands: click NAME, touch X, drag DX, release, wait SECONDS, key escape, quit)");
		}
		return !Engine.QuitRequested;
	}

	/// <summary>
	/// Always returns true, so a rejected command never ends the session.
	/// </summary>
	static bool Say(string text)
	{
		Console.WriteLine(text);
		return true;
	}

	void Frame(TouchPhase phase, Action inputEvents)
	{
		Touch touch = new Touch();
		touch.position = finger;
		touch.phase = phase;
		// With no finger down, touches is an empty array, not null.
		Input.touches = fingerDown ? new Touch[] { touch } : new Touch[0];
		Engine.Frame(inputEvents);
	}

	PointerEventData Data()
	{
		PointerEventData data = new PointerEventData();
		data.pointerId = 0;
		data.position = finger;
		return data;
	}

	/// <summary>
	/// The event system's part: the pointer events reach the active touch pad.
	/// </summary>
	void Pointer<T>(Action<T> deliver) where T : class
	{
		// Pointer events reach the touch pad only while the touch area is active in the hierarchy;
		// otherwise they are dropped.
		if (scene.touchArea.activeInHierarchy)
			deliver(scene.touchPad as T);
	}

	List<Button> ActiveButtons()
	{
		List<Button> buttons = new List<Button>();
		Walk(scene.canvas.transform, t => {
			Button button = t.GetComponent<Button>();
			if (button != null && button.enabled)
				buttons.Add(button);
		});
		return buttons;
	}

	static void Walk(Transform node, Action<Transform> visit)
	{
		// An inactive node ends the walk for its whole subtree, so only visible elements are
		// visited, in depth-first order.
		if (!node.gameObject.activeInHierarchy)
			return;
		visit(node);
		for (int i = 0; i < node.childCount; i++)
			Walk(node.GetChild(i), visit);
	}

	/// <summary>
	/// What the screen shows: the open panels, every text on it, the buttons, then the playfield.
	/// </summary>
	public string Screen()
	{
		StringBuilder screen = new StringBuilder();
		List<string> open = scene.panels.FindAll(p => p.activeInHierarchy).ConvertAll(p => p.name);
		screen.AppendLine("Panels: " + (open.Count == 0 ? "none" : string.Join(", ", open)));
		Walk(scene.canvas.transform, t => {
			Text text = t.GetComponent<Text>();
			Button owner = t.GetComponent<Button>();
			// A button's line lists its active child texts, for example "Music: Music on", and
			// texts directly under a button are skipped in the next branch so they are not printed
			// twice.
			if (owner != null) {
				List<string> texts = new List<string>();
				for (int i = 0; i < t.childCount; i++) {
					Text inner = t.GetChild(i).GetComponent<Text>();
					if (inner != null && inner.gameObject.activeInHierarchy)
						texts.Add(inner.text.Replace("\n", " "));
				}
				if (texts.Count > 0)
					screen.AppendLine("  " + t.name + ": " + string.Join(" | ", texts));
			} else if (text != null && (t.parent == null || t.parent.GetComponent<Button>() == null)) {
				Animator animator = t.GetComponent<Animator>();
				// An Animator's pending trigger is appended after the text it is attached to.
				string animation = animator != null && animator.trigger != null ? "   (animation " + animator.trigger + ")" : "";
				screen.AppendLine("  " + t.name + ": " + text.text.Replace("\n", " ") + animation);
			}
		});
		List<string> buttons = ActiveButtons().ConvertAll(Describe);
		screen.AppendLine("Buttons: " + string.Join(" ", buttons));
		foreach (GameObject chapter in scene.chapters) {
			if (chapter.activeInHierarchy)
				screen.AppendLine(chapter.name + " scrolled to x = " + chapter.transform.FindChild("Content").localPosition.x.ToString("0.0", CultureInfo.InvariantCulture));
		}
		List<string> borders = new List<string>();
		foreach (BorderResizer border in scene.borders) {
			if (border.gameObject.activeInHierarchy)
				borders.Add(border.name + " " + border.GetComponent<Image>().rectTransform.sizeDelta.x.ToString("0.#", CultureInfo.InvariantCulture));
		}
		screen.AppendLine("Screen " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + ", camera size " + scene.camera.orthographicSize
			+ ", borders: " + (borders.Count == 0 ? "hidden" : string.Join(", ", borders))
			+ "; background: " + scene.background.sprite.name + "; music: " + scene.dj.Music.clip.name
			+ (UnityEngine.Audio.AudioMixerSnapshot.current != null ? " (mixer " + UnityEngine.Audio.AudioMixerSnapshot.current.name + ")" : ""));
		Playfield(screen);
		return screen.ToString().TrimEnd();
	}

	static string Describe(Button button)
	{
		List<string> looks = new List<string>();
		Walk(button.transform, t => {
			Image image = t.GetComponent<Image>();
			if (image != null && image.sprite != null)
				looks.Add(image.sprite.name);
		});
		// Describe gathers the sprite names of active images in the button's subtree and adds
		// "dimmed" when the button's own image is translucent, for example "[Music (music on)]".
		if (button.image.color.a < 1)
			looks.Add("dimmed");
		return "[" + button.name + (looks.Count > 0 ? " (" + string.Join(", ", looks) + ")" : "") + "]";
	}

	void Playfield(StringBuilder screen)
	{
		GameObject[] bricks = GameObject.FindGameObjectsWithTag("Brick");
		GameObject[] paddles = GameObject.FindGameObjectsWithTag("Paddle");
		GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
		if (bricks.Length == 0 && paddles.Length == 0 && balls.Length == 0)
			return;
		char[,] grid = new char[18, 18];
		int onScreen = 0;
		foreach (GameObject brick in bricks) {
			Vector3 place = brick.transform.localPosition;
			// This reverses the level layout: x = -13, y = 13.5 gives column round(12.5 / 2.5) = 5
			// and row round(3) = 3. Bricks without a Collideable component, or outside the 18 by
			// 18 grid, are not drawn.
			int column = (int)Math.Round((place.x + 25.5f) / 2.5f), row = (int)Math.Round(16.5f - place.y);
			if (brick.GetComponent<Collideable>() == null || row < 0 || row > 17 || column < 0 || column > 17)
				continue;
			SpriteRenderer look = brick.GetComponentInChildren<SpriteRenderer>();
			char kind = GameScene.Legend[brick.GetComponent<BrickType>().type];
			// A brick is shown in lower case once its sprite is no longer a "brick ..." sprite,
			// its sorting layer is "Table", or its BoxCollider2D is gone.
			bool changed = !look.sprite.name.StartsWith("brick") || look.sortingLayerName == "Table" || brick.GetComponent<BoxCollider2D>() == null;
			grid[row, column] = changed ? char.ToLowerInvariant(kind) : kind;
			onScreen++;
		}
		screen.AppendLine("Playfield: " + onScreen + " bricks on screen, " + scene.controller.bricks + " left to clear (lower case: hit, zapped or lit)");
		int lastRow = 17;
		// Trailing empty rows are dropped, so the grid ends at the lowest row that has a brick.
		while (lastRow >= 0 && Row(grid, lastRow).Trim('.').Length == 0)
			lastRow--;
		for (int row = 0; row <= lastRow; row++)
			screen.AppendLine("  |" + Row(grid, row) + "|");
		foreach (GameObject paddle in paddles) {
			PaddleControl control = paddle.GetComponent<PaddleControl>();
			screen.AppendLine("  Paddle at " + paddle.transform.position + ", width " + (paddle.GetComponent<BoxCollider2D>().bounds.size.x).ToString("0.00", CultureInfo.InvariantCulture)
				+ (control.GetFire() ? ", lasers on" : ""));
		}
		foreach (GameObject ball in balls) {
			BallControl control = ball.GetComponent<BallControl>();
			Vector2 velocity = ball.GetComponent<Rigidbody2D>().velocity;
			// A ball with speed 0 is "held" when it rests on a paddle and "stopped" otherwise; the
			// fire ball state takes precedence over penetrating.
			string state = control.speed != 0 ? "moving " + velocity : (Resting(ball, paddles) ? "held" : "stopped");
			if (control.fireBall)
				state += ", fire ball";
			else if (control.penet)
				state += ", penetrating";
			screen.AppendLine("  Ball at " + ball.transform.position + " " + state + ", size " + ball.transform.localScale.x.ToString("0.0", CultureInfo.InvariantCulture));
		}
		foreach (GameObject power in GameObject.FindGameObjectsWithTag("PowerUp"))
			screen.AppendLine("  " + power.name.Replace("(Clone)", "") + " falling at " + power.transform.position);
		int lasers = GameObject.FindGameObjectsWithTag("Lazer").Length;
		if (lasers > 0)
			screen.AppendLine("  Laser bolts: " + lasers);
		int icons = 0;
		LifeSystem lifeSystem = scene.controller.lifeGui.GetComponent<LifeSystem>();
		// The number of visible life icons is reported next to the controller's life count.
		foreach (GameObject icon in new GameObject[] { lifeSystem.lifebar1, lifeSystem.lifebar2, lifeSystem.lifebar3 }) {
			if (icon.activeInHierarchy)
				icons++;
		}
		screen.AppendLine("  Lives: " + scene.controller.GetLife() + " (life icons shown: " + icons + ")");
	}

	/// <summary>
	/// A still ball just above a paddle is held on it.
	/// </summary>
	static bool Resting(GameObject ball, GameObject[] paddles)
	{
		foreach (GameObject paddle in paddles) {
			Vector3 offset = ball.transform.position - paddle.transform.position;
			// A ball counts as held when it is between 0 and 2 units above a paddle's centre and
			// within half the collider's width sideways.
			if (offset.y > 0 && offset.y < 2 && Math.Abs(offset.x) <= paddle.GetComponent<BoxCollider2D>().bounds.size.x / 2)
				return true;
		}
		return false;
	}

	static string Row(char[,] grid, int row)
	{
		StringBuilder line = new StringBuilder();
		for (int column = 0; column < 18; column++)
			line.Append(grid[row, column] == '\0' ? '.' : grid[row, column]);
		return line.ToString();
	}
}
