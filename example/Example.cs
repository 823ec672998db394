// The example does the engine's part: it builds the game's scenes and prefabs as plain objects with
// the scripts on them, runs the frames, and takes the player's input as commands on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;

public static class Example {
	public static void Main () {
		bool started = false;
		string line;
		// ReadLine gives null at the end of input, which ends the run.
		while ((line = Console.ReadLine ()) != null) {
			// `signin` lines read before any other command hold for the game's first start.
			if (!started && !line.TrimStart ().StartsWith ("signin")) {
				// Setup comes just before the first command that is not signin, so input that
				// holds only signin lines never starts the game.
				Setup ();
				started = true;
			}
			Command (line);
		}
	}

	/// <summary>Registers the scenes and prefabs, loads `start` and runs its first frames.</summary>
	public static void Setup () {
		// Invariant culture fixes the decimal point for parsing and for printing, so the show
		// coordinates come out the same on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Prefabs and scenes are registered only by the first Setup; a later call just loads start
		// again.
		if (Engine.scenes.Count == 0) {
			Prefabs ();
			Scenes ();
		}
		Application.LoadLevel ("start");
		// LoadLevel only marks the scene as pending: the first Frame builds it at its end, and the
		// second runs its scripts' Start and Update.
		Engine.Frame ();
		Engine.Frame ();
	}

	public static void Command (string line) {
		string[] a = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		int loads = Engine.loads;
		if (a.Length == 0)
			return;
		Run (a);
		// A scene just loaded gets its first frame, so that its scripts have started.
		if (Engine.loads != loads)
			Engine.Frame ();
	}

	static void Run (string[] a) {
		switch (a [0]) {
		case "tap":
			GameObject go = GameObject.Find (a [1]);
			if (go == null) {
				Console.WriteLine ("no active object " + a [1]);
				return;
			}
			// Press and release come a frame apart, and a scene that OnMouseUp loads is built by
			// the frame after it.
			go.SendMessage ("OnMouseDown");
			Engine.Frame ();
			go.SendMessage ("OnMouseUp");
			Engine.Frame ();
			break;
		case "call":
			GameObject.Find (a [1])?.SendMessage (a [2]);
			Engine.Frame ();
			break;
		case "shoot":
		case "hold":
			Input.mousePosition = new Vector2 (F (a [1]), F (a [2]));
			Input.held = true;
			// hold keeps the button down for the given seconds, e.g. hold 0 -3 0.5 runs
			// Math.Round(0.5 / 0.02) = 25 frames; shoot holds it for one frame.
			Engine.Run (a [0] == "hold" ? F (a [3]) : Engine.STEP);
			Input.held = false;
			// released lasts one frame, and held is already false in it, so GetMouseButtonUp sees
			// the release once.
			Input.released = true;
			Engine.Frame ();
			Input.released = false;
			break;
		case "wait":
			// wait 1 runs 50 frames; a wait of less than 0.01 seconds runs none.
			Engine.Run (F (a [1]));
			break;
		case "load":
			Application.LoadLevel (a [1]);
			// An unknown scene name leaves nothing pending, so this frame runs on the current
			// scene.
			Engine.Frame ();
			break;
		case "signin":
			PlayGamesPlatform.refused = a [1] == "off";
			break;
		case "seed":
			UnityEngine.Random.InitState (int.Parse (a [1]));
			break;
		case "show":
			// Objects come in creation order; the sprite part is left out for a disabled renderer
			// or a missing sprite, and the text part for empty text.
			foreach (GameObject o in Engine.ActiveObjects) {
				SpriteRenderer sprite = o.GetComponent<SpriteRenderer> ();
				TextMesh text = o.GetComponent<TextMesh> ();
				Console.WriteLine (o.name + " (" + Coordinate (o.transform.position.x) + ", " + Coordinate (o.transform.position.y) + ")"
					+ (sprite != null && sprite.enabled && sprite.sprite != null ? " sprite " + sprite.sprite.name : "")
					+ (text != null && text.text != "" ? " text " + text.text : ""));
			}
			break;
		case "board":
			Board ();
			break;
		case "prefs":
			foreach (var p in PlayerPrefs.all)
				Console.WriteLine (p.Key + "=" + p.Value);
			break;
		default:
			Console.WriteLine ("unknown command " + a [0]);
			break;
		}
	}

	static float F (string s) {
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	/// <summary>Two decimals, with no "-0" for a value that rounds to zero.</summary>
	static string Coordinate (float f) {
		// Adding 0 turns a rounded -0 into 0, since -0.001 would otherwise print "-0"; "0.##"
		// drops trailing zeros, so 1.50 prints as 1.5.
		return (Math.Round (f, 2) + 0).ToString ("0.##");
	}

	static string Letter (Ball ball) {
		// The kind's enum value indexes the letter string, e.g. kind 0 gives R; a null ball gives
		// a dot.
		return ball == null ? "." : "RGYBK..X".Substring ((int) ball.kind, 1);
	}

	static void Board () {
		GameObject go = GameObject.Find ("Party");
		if (go == null) {
			Console.WriteLine ("no board");
			return;
		}
		Party party = go.GetComponent<Party> ();
		// grid is a private field of Party and is read by reflection, so renaming or retyping it
		// fails here only at run time.
		Ball[,] grid = (Ball[,]) typeof (Party).GetField ("grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (party);
		// rows ends one past the deepest row that holds a ball, e.g. a ball at y = 3 gives 4, and
		// it stays 1 for an empty grid.
		int rows = 1;
		for (int y = 0; y < Party.GRID_MAX_HEIGHT; y++)
			for (int x = 0; x < 11; x++)
				if (grid [x, y] != null)
					rows = y + 1;
		for (int y = 0; y < rows; y++)
			Console.WriteLine ((y % 2 == 0 ? "" : " ") + string.Join (" ", Enumerable.Range (0, y % 2 == 0 ? 11 : 10).Select (x => Letter (grid [x, y]))));
		Ball player = party.playerBall == null ? null : party.playerBall.GetComponent<Ball> ();
		Console.WriteLine ("player " + Letter (player) + " next " + Letter (party.nextBall) + " score " + party.GetScore () + " state " + party.state);
	}

	/***************************
	 * Building blocks
	 ****************************/
	static GameObject Make (string name, float x, float y, Transform parent = null, string sprite = null, string text = null) {
		GameObject go = new GameObject (name);
		// The parent is set before the local position, so x and y are relative to the parent.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector2 (x, y);
		if (sprite != null)
			go.AddComponent<SpriteRenderer> ().sprite = new Sprite (sprite);
		if (text != null)
			go.AddComponent<TextMesh> ().text = text;
		return go;
	}

	static T Add<T> (this GameObject go, Action<T> set = null) where T : Component, new () {
		T c = go.AddComponent<T> ();
		set?.Invoke (c);
		return c;
	}

	static GameObject Button<T> (string name, float x, float y, Action<T> set = null, Transform parent = null) where T : MonoBehaviour, new () {
		GameObject go = Make (name, x, y, parent, name.ToLower (), name);
		go.Add (set);
		return go;
	}

	static GameObject Body (string name, float x, float y, float radius, bool trigger) {
		GameObject go = Make (name, x, y, null, name.ToLower ());
		go.Add<CircleCollider2D> (c => { c.radius = radius; c.isTrigger = trigger; });
		// Zero gravity keeps the body still until it is given a velocity; only bodies that are not
		// kinematic are moved and checked for triggers by the stub's Physics.
		go.Add<Rigidbody2D> (r => r.gravityScale = 0);
		go.Add<ParticleSystem> ();
		return go;
	}

	static GameObject BallObject (string name, float x, float y) {
		// The ball is not a trigger, so contact between two balls is never reported, only contact
		// with a trigger such as the Bullet.
		GameObject go = Body (name, x, y, 0.3f, false);
		go.Add<Animator> ();
		go.Add<Ball> (b => {
			b.red = new Sprite ("red");
			b.blue = new Sprite ("blue");
			b.yellow = new Sprite ("yellow");
			b.green = new Sprite ("green");
			b.black = new Sprite ("black");
			b.explosiveSprite = new Sprite ("explosive");
			b.launch_speed = 15;
		});
		return go;
	}

	static GameObject Wall (string name, float x, float y, float width, float height, Transform parent = null) {
		GameObject go = Make (name, x, y, parent);
		go.Add<BoxCollider2D> (b => b.size = new Vector2 (width, height));
		return go;
	}

	static void Prefabs () {
		Resources.Register (BallObject ("Ball", 0, 0));
		GameObject popper = Make ("TextPopper", 0, 0);
		popper.Add<TextPopper> ();
		Make ("Shadow", 0.03f, -0.03f, Make ("text", 0, 0, popper.transform, null, "").transform, null, "");
		Resources.Register (popper);
		foreach (string name in new[] { "WaveExplosion", "PopStar" }) {
			GameObject wave = Make (name, 0, 0, null, name.ToLower ());
			wave.Add<Animator> ();
			wave.Add<WaveExplosion> ();
			Resources.Register (wave);
		}
		GameObject bullet = Body ("Bullet", 0, 0, 0.15f, true);
		bullet.Add<Bullet> ();
		Resources.Register (bullet);
		Resources.Register (Make ("loading", 0, 0, null, "loading", "Loading..."));
		// This Shadow is the prefab registered under that name; the one under TextPopper's text is
		// only a child.
		GameObject shadow = Make ("Shadow", 0, 0, null, "shadow");
		shadow.Add<Animator> ();
		shadow.Add<ShadowBg> ();
		Resources.Register (shadow);

		GameObject panel = Make ("GameOverPanel", 0, 0, null, "panel");
		panel.Add<GuessAd> (g => { g.mode = GuessAd.Mode.AFTER_DELAY; g.delay = 1; g.level = AdsManager.HIGH; });
		Make ("LaunchedBubblesText", 0, 2, panel.transform, null, "");
		Make ("IntTracker", 0, 1.5f, panel.transform, null, "Score : 0").Add<IntTracker> (t => t.prefix = "Score : ");
		Make ("GameOverText", 0, 1, panel.transform, null, "");
		Make ("Highscore", 0, 0.5f, panel.transform, null, "");
		Button<GoNextLevel> ("NextLevelButton", 0, -0.5f, null, panel.transform);
		Button<GoLeaderboard> ("ShowLeaderboard", 0, -1, null, panel.transform);
		Button<TryAgain> ("TryAgain", -1, -1.5f, null, panel.transform);
		Button<GoLevelSelection> ("Menu", 1, -1.5f, null, panel.transform);
		Resources.Register (panel);

		GameObject bonus = Make ("PopupBonus", 0, 0, null, null, "Bonus !");
		bonus.Add<AutoDestroy> (d => d.delay = 2);
		Resources.Register (bonus);
		GameObject rate = Make ("RateIt", 0, 0, null, "rate", "Rate the game ?");
		// With DestroyParentOnTouch added below, RateNow has three scripts, and their OnMouseUp
		// methods run in the order the scripts were added.
		Button<HttpLink> ("RateNow", -1, -1, h => h.url = "https://store.example/bubble-shooter", rate.transform).Add<DontAskToRateBtn> ();
		Button<DontAskToRateBtn> ("Never", 0, -1, null, rate.transform);
		Button<DestroyParentOnTouch> ("Later", 1, -1, null, rate.transform);
		foreach (string name in new[] { "RateNow", "Never" })
			rate.transform.FindChild (name).gameObject.Add<DestroyParentOnTouch> ();
		Resources.Register (rate);
		GameObject unlocked = Make ("AchievementUnlocked", 0, 3, null, "trophy", "Achievement unlocked !");
		unlocked.Add<AutoDestroy> (d => d.delay = 3);
		Resources.Register (unlocked);
	}

	static void Scenes () {
		Scene ("start", () => {
			Make ("CheckLangSet", 0, 0).Add<CheckLangSet> ();
			Make ("RateLoader", 0, 0).Add<RateLoader> ();
			Make ("AdBuddizLoader", 0, 0).Add<AdBuddizLoader> ();
			Make ("Analytics", 0, 0).Add<GoogleAnalyticsV4> ();
			Button<GoogleSignIn> ("SignIn", 0, 4);
			Button<PlayButton> ("Play", 0, 2).Add<GuessAd> ();
			Button<ButtonHandler> ("PlayUI", 0, 1);
			Button<GoArcade> ("Arcade", 0, 0);
			Button<TurnLang> ("Lang", -2, -2);
			Button<ToggleSound> ("Sound", -1, -2, t => { t.mute = new Sprite ("sound_off"); t.notMuted = new Sprite ("sound_on"); });
			Button<GoAchievements> ("Achievements", 0, -2);
			Button<GoLoadSaveScene> ("Cloud", 1, -2);
			Button<ResetBtn> ("Reset", 2, -2);
			Button<HttpLink> ("Site", 0, -3, h => h.url = "https://games.example/bubble-shooter");
			Button<LifeText> ("Lives", 0, 3).Add<GoOutOfLives> ();
			Button<ToggleAds> ("AdsLevel", 2, -3, t => { t.low = new Sprite ("ads_low"); t.medium = new Sprite ("ads_medium"); t.high = new Sprite ("ads_high"); });
		});
		Scene ("lang_init", () => {
			Button<SetLangAndGo> ("English", 0, 1, s => s.lang = Language.Lang.ENGLISH);
			Button<SetLangAndGo> ("French", 0, 0, s => s.lang = Language.Lang.FRENCH);
			Button<SetLangAndGo> ("Spanish", 0, -1, s => s.lang = Language.Lang.SPANISH);
		});
		Scene ("choose_world", () => {
			string[] names = { "Easy", "Normal", "Normal2" };
			for (int i = 0; i < 3; i++) {
				// Each pass makes its own copy, since otherwise every lambda would see the final
				// value of the shared loop variable i.
				World.Worlds world = (World.Worlds) i;
				GameObject button = Button<SelectWorld> (names [i], 0, 1 - i, s => s.world = world);
				Make ("percent", 1, 0, button.transform, null, "0 %").Add<IntTracker> (t => t.suffix = " %");
			}
		});
		Scene ("levels", () => {
			for (int i = 1; i <= Intent.GetWorld ().Count (); i++) {
				int level = i;
				// Levels go five to a row from x = -2, e.g. level 7 goes to x = 6 % 5 - 2 = -1 and
				// y = 2 - 6 / 5 = 1.
				Button<SelectLevel> ("Level" + i, (i - 1) % 5 - 2, 2 - (i - 1) / 5, s => s.level = level).GetComponent<TextMesh> ().text = "" + i;
			}
		});
		Scene ("game", () => {
			Make ("Party", 0, 0).Add<Party> ();
			Wall ("TopDownPusher", 0, 0.2f, 8, 0.4f, Make ("Board", 0, 0).Add<Board> (b => b.speed = 0.1f).transform).Add<TopDownPusher> ();
			Make ("Score", 0, 6, null, null, "0").Add<IntTracker> ();
			Make ("BallPlayerWave", 0, -4.64f, null, "wave");
			Make ("VectorDirection", 0, -4.64f, null, "arrow");
			Make ("BulletShooter", 0, -5.438f, null, "shooter");
			Make ("ProgressBar", 0, -6, null, "bar").Add<ProgressBar> ();
			BallObject ("NextBall", -2, -5.4f).Add<BallSwitcher> ();
			Make ("MusicManager", 0, 0).Add<AudioSource> ().gameObject.Add<MusicManager> (m => { m.touched = new AudioClip ("touched"); m.win = new AudioClip ("win"); });
			Wall ("LeftBound", -3.65f, 0, 0.2f, 30);
			Wall ("RightBound", 3.65f, 0, 0.2f, 30);
			Make ("Analytics", 0, 0).Add<GoogleAnalyticsV4> ();
		});
		Scene ("out_of_lives", () => {
			Make ("Lives", 0, 1, null, null, "").Add<LifeText> ();
			Button<ShareForLives> ("Share", 0, 0);
			Make ("Analytics", 0, 0).Add<GoogleAnalyticsV4> ();
		});
		Scene ("load_save", () => {
			Button<CloudSave> ("Save", 0, 1, c => c.mode = CloudSave.Mode.SAVE);
			Button<CloudSave> ("Load", 0, -1, c => c.mode = CloudSave.Mode.LOAD);
		});
		Scene ("editor", () => {
			for (int x = 0; x < 11; x++)
				Make ("Cell" + x, -3.2f + x * 0.64f, 0, null, "").Add<EditorBall> (e => {
					e.red = new Sprite ("red");
					e.blue = new Sprite ("blue");
					e.yellow = new Sprite ("yellow");
					e.green = new Sprite ("green");
					e.black = new Sprite ("black");
				});
		});
	}

	static void Scene (string name, Action build) {
		Engine.scenes.Add ((name, build));
	}
}
