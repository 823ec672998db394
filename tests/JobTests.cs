/*
 * Drives the game end to end through text commands and checks what the player would see: scene
 * names, labels, stored preferences, the board text and the console lines the game prints for
 * sounds, events and reports. Each test first calls Fresh to reset stored data, the sign-in
 * answer, the ad counter and the random seed, then runs commands through Run. Output captures the
 * console text that several tests search. The shared Shoot helper fixes the kind of the ball about
 * to be fired, so boards and scores come out the same on every run.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>Each job of the game, played through the example's scenes and commands.</summary>
public class JobTests {
	/// <summary>
	/// Swaps Console.Out for a StringWriter while play runs and returns what was written. The
	/// finally block puts the old writer back even when play throws, so one failed step does not
	/// silence later tests.
	/// </summary>
	static string Output (Action play) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			play ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>
	/// Passes each command to Example.Command in the order given and returns all console text from
	/// the whole batch.
	/// </summary>
	static string Run (params string[] commands) {
		return Output (() => Array.ForEach (commands, Example.Command));
	}

	/// <summary>A first launch: nothing stored, sign-in accepted; the language is chosen if given.</summary>
	static void Fresh (string language = "English", bool signIn = true) {
		// Clears every stored preference and fixes the random seed at 1, so later random draws,
		// such as the next ball's kind, repeat from run to run.
		PlayerPrefs.DeleteAll ();
		PlayGamesPlatform.refused = !signIn;
		GuessAd.adsIdx = 0;
		UnityEngine.Random.InitState (1);
		Example.Setup ();
		// Passing null stops on the language scene, which the first test relies on.
		if (language != null)
			Run ("tap " + language);
	}

	/// <summary>
	/// The final wait gives the board time to settle: the playing test sees it above y 10 before
	/// the wait and at 5.5 after.
	/// </summary>
	static void Level (string world, int level) {
		Run ("tap Play", "tap " + world, "tap Level" + level, "wait 3");
	}

	/// <summary>
	/// Resolves the loaded level index to its scene name, so assertions compare names such as
	/// "start" or "game".
	/// </summary>
	static string Scene { get { return Engine.scenes [Application.loadedLevel].name; } }
	/// <summary>
	/// Looked up afresh on each use, because loading a scene replaces the Party object.
	/// </summary>
	static Party Party { get { return GameObject.Find ("Party").GetComponent<Party> (); } }
	static string Text (string name) { return GameObject.Find (name).GetComponent<TextMesh> ().text; }

	/// <summary>
	/// Overwrites the kind of the ball about to be fired, so the outcome does not depend on what
	/// was drawn. The two-second wait lets the shot land and its effects finish before the output
	/// is returned.
	/// </summary>
	static string Shoot (Ball.Kind kind, string target = "0 3") {
		Party.playerBall.GetComponent<Ball> ().SetKind (kind);
		return Run ("shoot " + target, "wait 2");
	}

	static string Board () {
		return Run ("board");
	}

	[Fact]
	public void LanguageIsChosenOnFirstLaunchThenCycles () {
		// With no language given, the first launch stays on the language scene until one is
		// tapped.
		Fresh (null);
		Assert.Equal ("lang_init", Scene);
		Run ("tap French");
		Assert.Equal ("start", Scene);
		Assert.Equal ("Vies : 5", Text ("Lives"));
		// Each tap on Lang moves to the next language, and three taps return to French.
		Run ("tap Lang");
		Assert.Equal ("Lives : 5", Text ("Lives"));
		Run ("tap Lang");
		Assert.Equal ("Vidas : 5", Text ("Lives"));
		Run ("tap Lang");
		Assert.Equal (Language.Lang.FRENCH, Language.Get ());
	}

	[Fact]
	public void MenusOpenTheirScenesAndResetWipesEverything () {
		Fresh ();
		// Each command starts from a freshly loaded start scene. The PlayUI pair calls the handler
		// directly rather than tapping, and must reach the same scene as the tap.
		foreach (var (command, scene) in new[] { ("tap Play", "choose_world"), ("call PlayUI PlayAction", "choose_world"), ("tap Cloud", "load_save"), ("tap Lives", "out_of_lives") }) {
			Run ("load start", command);
			Assert.Equal (scene, Scene);
		}
		Assert.Contains ("open url: https://games.example/bubble-shooter", Run ("load start", "tap Site"));
		// Tapping Site does not change scene, so Reset is tapped on the start menu. It clears the
		// chosen language and returns to the first-launch scene.
		Run ("tap Reset");
		Assert.False (Language.IsSet ());
		Assert.Equal ("lang_init", Scene);
	}

	[Fact]
	public void WorldShowsItsBestLevelAsAPercentAndOpensItsLevels () {
		Fresh ();
		// A stored best of 3 out of the world's 10 levels must show as 30 percent.
		PlayerPrefs.SetInt ("best_level_passed_normal", 3);
		Run ("tap Play", "wait 3");
		Assert.Equal ("30 %", GameObject.Find ("Normal").transform.FindChild ("percent").GetComponent<TextMesh> ().text);
		Run ("tap Normal");
		Assert.Equal ("levels", Scene);
		Assert.IsType<WorldNormal> (Intent.GetWorld ());
		Assert.Equal (GameMode.NORMAL, Intent.gameMode);
		Assert.NotNull (GameObject.Find ("Level10"));
	}

	[Fact]
	public void LevelButtonPlaysThatLevel () {
		Fresh ();
		Run ("tap Play", "tap Normal");
		// Forcing arcade mode first shows that the level button sets normal mode by itself.
		Intent.gameMode = GameMode.ARCADE;
		Run ("tap Level3", "wait 3");
		Assert.Equal ((3, GameMode.NORMAL), (Intent.level_id, Intent.gameMode));
		Assert.StartsWith ("G G G R R R R G G R R\n R R R R R R R R R B\nB B B Y Y Y G G R R R\n", Board ());
	}

	[Fact]
	public void PlayingPopsThreeOfAColourDropsWhatHangsAndCountsTheScore () {
		Fresh ();
		Run ("tap Play", "tap Easy", "tap Level3");
		// The board starts above y 10 and must reach 5.5 once the three-second wait has passed.
		Assert.True (GameObject.Find ("Board").transform.position.y > 10);
		Run ("wait 3");
		Assert.Equal (5.5f, GameObject.Find ("Board").transform.position.y);
		// A single blue ball at the default target pops nothing, so the score stays 0.
		Shoot (Ball.Kind.BLUE);
		Assert.StartsWith ("R R R R R R R R R R R\n B B . . B . . . B B\nplayer", Board ());
		Assert.Equal (0, Party.GetScore ());
		Ball.Kind next = Party.nextBall.kind;
		Assert.True (next == Ball.Kind.RED || next == Ball.Kind.BLUE || next == Ball.Kind.EXPLOSIVE);
		Ball.Kind player = Party.playerBall.GetComponent<Ball> ().kind;
		// Tapping NextBall swaps the kinds of the ball in hand and the next ball.
		Run ("tap NextBall");
		Assert.Equal ((next, player), (Party.playerBall.GetComponent<Ball> ().kind, Party.nextBall.kind));

		int pooled = Party.ballPool.Count ();
		// Splitting on the sound text and subtracting one counts its occurrences: 12 touched
		// balls.
		string sounds = Shoot (Ball.Kind.RED, "-3 -1.2");
		Assert.Equal (12, sounds.Split ("sound touched").Length - 1);
		// Score = 12 touched balls at 3 points each, plus 5, giving 41, the same figure the Score
		// label shows.
		Assert.Equal (12 * 3 + 5, Party.GetScore ());
		Run ("wait 2");
		// After a further wait the pool holds the same 12 balls plus 5 more, the 5 matching the
		// extra points in the score.
		Assert.Equal (pooled + 12 + 5, Party.ballPool.Count ());
		Assert.Equal ("41", Text ("Score"));
	}

	[Fact]
	public void GroupOfTwoStaysAndTheBoardStepsDownOnTheFifthShot () {
		Fresh ();
		Level ("Easy", 1);
		// Two blues form a group of two, which stays on the board and adds no points.
		Shoot (Ball.Kind.BLUE);
		Shoot (Ball.Kind.BLUE);
		Assert.StartsWith ("R R R R R R R R R R R\n . . . . B . . . . .\n. . . . . B . . . . .\n", Board ());
		Shoot (Ball.Kind.YELLOW, "-3 -2");
		Shoot (Ball.Kind.YELLOW, "3 -2");
		// Four shots leave the board at 5.5; the fifth lowers it by one unit, to 4.5.
		Assert.Equal (5.5f, GameObject.Find ("Board").transform.position.y);
		Shoot (Ball.Kind.GREEN, "-1 3");
		Assert.Equal (4.5f, GameObject.Find ("Board").transform.position.y);
		Assert.Equal (0, Party.GetScore ());
	}

	[Fact]
	public void BallLandingOnATakenCellTakesTheFreeNeighbour () {
		Fresh ();
		Level ("Easy", 1);
		// Balls taken straight from the pool at the origin are placed by hand to test cell
		// snapping without firing them.
		Ball first = Party.ballPool.Instantiate (Vector2.zero).GetComponent<Ball> ();
		first.SetTopXY (4.3f, 0, Vector2.up);
		Assert.Equal ((4, 1), (first.topx, first.topy));
		Ball second = Party.ballPool.Instantiate (Vector2.zero).GetComponent<Ball> ();
		// Cell (4,1) is taken by the first ball, so a position that would snap there lands in the
		// free neighbour (5,1), which is then marked as taken.
		second.SetTopXY (4.4f, 1, Vector2.up);
		Assert.Equal ((5, 1), (second.topx, second.topy));
		Assert.False (Party.IsPlaceFree (5, 1));
	}

	[Fact]
	public void ExplosiveBallPopsTwoRingsAroundWhereItLands () {
		Fresh ();
		Level ("Easy", 1);
		Shoot (Ball.Kind.EXPLOSIVE);
		// At the default target the explosive ball clears the cells shown as dots and scores 15.
		Assert.StartsWith ("R R R . . . . R R R R\nplayer", Board ());
		Assert.Equal (15, Party.GetScore ());
	}

	[Fact]
	public void FullBarGivesRapidFireWhoseBulletsPopBalls () {
		Fresh ();
		Level ("Normal", 2);
		// A target of 1 fills the bar, so the next shot starts the rapid-fire bonus.
		Party.progressBar.GetComponent<ProgressBar> ().SetTarget (1);
		Shoot (Ball.Kind.BLACK);
		Assert.Equal (Party.State.BONUS_EXTRA_SHOOT, Party.state);
		Assert.Contains ("PopupBonus(Clone)", Run ("show"));
		int before = Party.GetScore ();
		// Holding fire during the bonus must add at least 9 points, 3 for each of three balls.
		Run ("hold 0 3 3");
		Assert.True (Party.GetScore () >= before + 3 * 3);
		Run ("wait 5");
		Assert.Equal (Party.State.WAITING_FOR_PLAYER_TO_PLAY, Party.state);
		// After the bonus ends, play waits for the player again and the bar target is back to 0.
		Assert.Equal (0, Party.progressBar.GetComponent<ProgressBar> ().GetTarget ());
	}

	[Fact]
	public void WinStoresTheBestLevelShowsThePanelAndGoesOn () {
		Fresh ();
		// A preset arcade highscore checks that a win in Easy mode leaves it alone and reports no
		// leaderboard score.
		PlayerPrefs.SetInt ("highscore_arcade", 5);
		Level ("Easy", 1);
		string output = Shoot (Ball.Kind.RED);
		Assert.Contains ("sound win", output);
		// Easy progress is stored under the key with no world suffix.
		Assert.Equal (1, PlayerPrefs.GetInt ("best_level_passed"));
		Assert.Equal ("Launched bubbles : 1", Text ("LaunchedBubblesText"));
		Assert.Equal ("You win !", Text ("GameOverText"));
		Assert.Equal (("Highscore : 5", 5), (Text ("Highscore"), PlayerPrefs.GetInt ("highscore_arcade")));
		Assert.DoesNotContain ("YOUR_LEADERBOARD_ID", output);
		Assert.Null (GameObject.Find ("ShowLeaderboard"));
		Run ("tap NextLevelButton", "wait 2.5");
		Assert.Equal (("game", 2), (Scene, Intent.level_id));
	}

	[Fact]
	public void WinningTheLastLevelButOneGoesOnToTheLastThenBackToLevels () {
		Fresh ();
		Level ("Easy", 9);
		Shoot (Ball.Kind.RED);
		// Winning level 9 and going on loads level 10 in the game scene.
		Run ("tap NextLevelButton", "wait 2.5");
		Assert.Equal (("game", 10), (Scene, Intent.level_id));
		Run ("wait 3");
		Assert.Contains ("achievement ACHIEVEMENT_ID_EASY_LEVEL_10 100\n", Shoot (Ball.Kind.RED));
		// After the last level, going on returns to the level list.
		Run ("tap NextLevelButton", "wait 2.5");
		Assert.Equal ("levels", Scene);
		Run ("tap Level10", "wait 3");
		// A second win on level 10 must not report the achievement again.
		Assert.DoesNotContain ("achievement", Shoot (Ball.Kind.RED));
		Assert.Equal (10, PlayerPrefs.GetInt ("best_level_passed"));
	}

	[Fact]
	public void LoseCostsALifeAndWithoutLivesTheGameSendsAway () {
		Fresh ("French");
		Level ("Easy", 1);
		// Alternating blue and yellow shots, capped at 20, until the game is over.
		for (int shot = 0; Party.state != Party.State.GAME_OVER && shot < 20; shot++)
			Shoot (shot % 2 == 0 ? Ball.Kind.BLUE : Ball.Kind.YELLOW);
		Assert.Equal ("Perdu !\nRéessaie !", Text ("GameOverText"));
		Assert.Null (GameObject.Find ("NextLevelButton"));
		// Losing takes the stored lives from 5 to 4 and records a refill start time within a
		// minute of now.
		Assert.Equal (4, PlayerPrefs.GetInt ("life"));
		Assert.True (Math.Abs (long.Parse (PlayerPrefs.GetString ("life_start_time")) - LifeText.time ()) < 60);
		Run ("tap TryAgain", "wait 2.5");
		Assert.Equal (Party.State.WAITING_FOR_PLAYER_TO_PLAY, Party.state);
		// With no lives left, loading the game scene sends the player to the out-of-lives scene.
		PlayerPrefs.SetInt ("life", 0);
		Run ("load game");
		Assert.Equal ("out_of_lives", Scene);
	}

	[Fact]
	public void ArcadeKeepsItsHighscoreAndReportsIt () {
		Fresh ();
		Run ("tap Arcade", "wait 3");
		Assert.Equal (GameMode.ARCADE, Intent.gameMode);
		// The arcade board is much taller than a level board: more than 30 text lines.
		Assert.True (Board ().Split ('\n').Length > 30);
		string output = "";
		// Shots are capped at 30, so the loop ends even if the game never does.
		for (int shot = 0; Party.state != Party.State.GAME_OVER && shot < 30; shot++)
			output += Shoot (shot % 2 == 0 ? Ball.Kind.GREEN : Ball.Kind.EXPLOSIVE);
		Assert.Contains ("score " + Party.GetScore () + " to YOUR_LEADERBOARD_ID", output);
		Assert.Equal (Party.GetScore (), PlayerPrefs.GetInt ("highscore_arcade"));
		Assert.Contains ("leaderboard shown", Run ("tap ShowLeaderboard"));
	}

	[Fact]
	public void LivesShowAndSharingGivesFiveOnceNeverPastTheMaximum () {
		Fresh ();
		// A current start time means no lives are refilled by time during the test.
		PlayerPrefs.SetInt ("life", 2);
		PlayerPrefs.SetString ("life_start_time", "" + LifeText.time ());
		string output = Run ("tap Lives", "tap Share", "wait 2.5");
		Assert.Contains ("open url: https://social.example/pages/game-page", output);
		Assert.Contains ("event share for lives  0", output);
		// Sharing raises the stored 2 lives to exactly LIFE_MAX, not 2 plus 5.
		Assert.Equal (LifeText.LIFE_MAX, PlayerPrefs.GetInt ("life"));
		Assert.Equal ("Lives : 5", Text ("Lives"));
		Run ("load out_of_lives");
		// Once the reward is used, the out-of-lives scene no longer offers Share.
		Assert.Null (GameObject.Find ("Share"));
	}

	[Fact]
	public void SignInRemembersARefusalAndATapRetries () {
		Fresh ("English", false);
		// A refused sign-in is stored, so the SignIn button keeps showing after the platform would
		// now accept.
		Assert.Equal (1, PlayerPrefs.GetInt ("gpg_refused"));
		PlayGamesPlatform.refused = false;
		Run ("load start");
		Assert.NotNull (GameObject.Find ("SignIn"));
		// While not signed in, ValidOnce leaves the achievement's stored flag at 0.
		AchievementGG.ValidOnce (AchievementGG.ID_EASY_LEVEL_10);
		Assert.Equal (0, PlayerPrefs.GetInt ("achievement_" + AchievementGG.ID_EASY_LEVEL_10));
		Run ("tap SignIn");
		Assert.Null (GameObject.Find ("SignIn"));
		Assert.Equal ((0, 1), (PlayerPrefs.GetInt ("gpg_refused"), PlayerPrefs.GetInt ("HasGrantedAtLeastOnce")));
		Assert.Contains ("achievements shown", Run ("tap Achievements"));
		// Two calls in a row print only one achievement report.
		Assert.Equal ("achievement ACHIEVEMENT_ID_EASY_LEVEL_10 100\n", Output (() => {
			AchievementGG.ValidOnce (AchievementGG.ID_EASY_LEVEL_10);
			AchievementGG.ValidOnce (AchievementGG.ID_EASY_LEVEL_10);
		}));
		// A short wait lets the unlock popup appear.
		Run ("wait 0.1");
		Assert.NotNull (GameObject.Find ("AchievementUnlocked(Clone)"));
	}

	[Fact]
	public void CloudSaveStoresTheBestLevelsAndLoadBringsThemBack () {
		Fresh ();
		PlayerPrefs.SetInt ("best_level_passed", 4);
		PlayerPrefs.SetInt ("best_level_passed_normal_2", 2);
		Run ("tap Cloud", "tap Load");
		// Loading before any save fails, shows Error and leaves the local best at 4.
		Assert.Equal (("Error !", 4), (Text ("Load"), PlayerPrefs.GetInt ("best_level_passed")));
		Run ("tap Save");
		Assert.Equal ("Done !", Text ("Save"));
		PlayerPrefs.SetInt ("best_level_passed", 0);
		// The normal world had no stored value when saved, so Load writes 0 over the 7 set here.
		PlayerPrefs.SetInt ("best_level_passed_normal", 7);
		Run ("tap Load");
		Assert.Equal ("Done !", Text ("Load"));
		Assert.Equal ((4, 0, 2), (PlayerPrefs.GetInt ("best_level_passed"), PlayerPrefs.GetInt ("best_level_passed_normal"), PlayerPrefs.GetInt ("best_level_passed_normal_2")));
	}

	[Fact]
	public void AdsShowOneInThreeEligibleTriggersAtOrUnderTheAdsLevel () {
		Fresh ();
		// The first visit to the start scene caches ads.
		Assert.Contains ("ads cached", Run ("load start"));
		string output = Run ("tap Play", "load start", "tap Play", "load start", "tap Play");
		// Three Play taps show exactly one ad.
		Assert.Equal (1, output.Split ("ad shown").Length - 1);
		Assert.Contains ("ad shown\nevent show_ad true  0\n", output);
		Run ("load start", "tap AdsLevel");
		Assert.Equal ("ads_high", GameObject.Find ("AdsLevel").GetComponent<SpriteRenderer> ().sprite.name);
		// A second tap sets the ads level to LOW, after which three plays show no ad.
		Run ("tap AdsLevel");
		Assert.Equal (AdsManager.LOW, AdsManager.Level ());
		Assert.DoesNotContain ("ad shown", Run ("tap Play", "load start", "tap Play", "load start", "tap Play"));
	}

	[Fact]
	public void RatingShowsOnTheThirdToFifthVisitsUntilNever () {
		Fresh ();
		Assert.Null (GameObject.Find ("RateIt(Clone)"));
		Run ("load start");
		// Later closes the rating prompt, and after a second the ShadowBg overlay is gone as well.
		Run ("tap Later");
		Assert.Null (GameObject.Find ("RateIt(Clone)"));
		Run ("wait 1");
		Assert.Null (GameObject.Find ("ShadowBg"));
		Run ("load start");
		Assert.NotNull (GameObject.Find ("RateIt(Clone)"));
		// Never keeps the rating prompt away on every later visit checked here.
		Run ("tap Never", "load start");
		Assert.Null (GameObject.Find ("RateIt(Clone)"));
		Run ("load start", "load start", "load start");
		Assert.Null (GameObject.Find ("RateIt(Clone)"));
	}

	[Fact]
	public void SoundMutesAndUnmutesAndIsRemembered () {
		Fresh ();
		// Reloading the start scene shows the sound setting is kept.
		Run ("tap Sound", "load start");
		Assert.Equal ("sound_off", GameObject.Find ("Sound").GetComponent<SpriteRenderer> ().sprite.name);
		Level ("Easy", 1);
		// With sound off, a shot prints no sound lines.
		Assert.DoesNotContain ("sound", Shoot (Ball.Kind.RED));
		Run ("tap Menu");
		Assert.Equal ("levels", Scene);
		Run ("load start", "tap Sound");
		Assert.Equal ("sound_on", GameObject.Find ("Sound").GetComponent<SpriteRenderer> ().sprite.name);
	}

	[Fact]
	public void EditorCellStartsWithTheLastKindAndToggleCycles () {
		Fresh ();
		Run ("load editor");
		EditorBall cell = GameObject.Find ("Cell0").GetComponent<EditorBall> ();
		// Toggling a black cell leaves it with no sprite.
		cell.SetKind (Ball.Kind.BLACK);
		Run ("call Cell0 Toggle");
		Assert.Null (GameObject.Find ("Cell0").GetComponent<SpriteRenderer> ().sprite);
		Run ("call Cell0 Toggle", "load editor");
		// After reloading the editor, Cell5 reads RED.
		Assert.Equal (Ball.Kind.RED, GameObject.Find ("Cell5").GetComponent<EditorBall> ().kind);
	}
}
