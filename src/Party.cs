/*
 * Runs one round of a ball-matching shooter game. Start builds the object pools and fills a hex
 * grid with balls, taken from the selected level or chosen at random, and the round then cycles
 * through states. A landed ball triggers CheckBoard, which pops a matching group or an explosive
 * blast. CheckStickToTop then drops balls no longer linked to the top row and scores them, and
 * EnvironmentEvolution may lower the board before ending the round, opening a bonus phase or
 * readying the next shot. The grid array records which cell holds which ball, and balls write into
 * it through Book.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Party : MonoBehaviour {

	/// <summary>
	/// Start sets LOADING, WAITING_FOR_PLAYER_TO_PLAY holds between shots, CHECKING_BOARD holds
	/// while a landed ball is resolved, BONUS_EXTRA_SHOOT begins when the progress bar fills, and
	/// GAME_OVER ends the round.
	/// </summary>
	public enum State { LOADING, WAITING_FOR_PLAYER_TO_PLAY, BONUS_EXTRA_SHOOT, 
		CHECKING_BOARD,	GAME_OVER };

	/// <summary>
	/// LEVEL_HEIGHT is the number of rows Init fills; GRID_MAX_HEIGHT is the grid's row capacity
	/// and bounds every full scan and checked lookup.
	/// </summary>
	public static int LEVEL_HEIGHT = 40;
	public static int GRID_MAX_HEIGHT = 80;
	
	public enum GameOverReason { WIN, LOSE };
	
	GameObject board;
	
	int score;
	
	public State state;
	
	/// <summary>
	/// Time of the last bonus bullet, used to space bullets at least 0.2 s apart.
	/// </summary>
	float lastExtraShoot;
	
    public Ball launchedBall;
	public GameObject ballPlayerWave;
	public GameObject vectorDirection;
	public GameObject bulletShooter;
	public GameObject playerBall;
	public GameObject progressBar;
	public Ball nextBall;
	
	public Pool waveExplosionPool;
	public Pool ballPool;
	public Pool textPopperPool;
	public Pool popStarPool;
	
	/// <summary>
	/// Raised through LaunchedBallHasBeenLaunched; EnvironmentEvolution lowers the board whenever
	/// it is a multiple of 5, and GameOver displays it.
	/// </summary>
	public int launchedBallCount;
	
	/// <summary>
	/// Offset hex grid indexed [column, row]: even rows use columns 0-10 and odd rows 0-9, and
	/// GridBall and IsPlaceFree treat column 10 of odd rows as outside the board.
	/// </summary>
	Ball[,] grid = new Ball[11, GRID_MAX_HEIGHT];

	void Start() {
		state = State.LOADING;
		SetScore(0);
		
		// A stored life count of zero or less sends the player to the out-of-lives scene before
		// any pool or ball is created.
		if (PlayerPrefs.GetInt("life", LifeText.LIFE_MAX) <= 0) {
			Application.LoadLevel("out_of_lives");
			return;
		}
		
		waveExplosionPool = new Pool("WaveExplosion");
		// 11 columns times 40 rows gives one pooled object per cell of the initial board.
		waveExplosionPool.Init((11*LEVEL_HEIGHT));
		
		launchedBallCount = 0;
		
		ballPool = new Pool("Ball");
		ballPool.Init((11*LEVEL_HEIGHT));
		
		textPopperPool = new Pool("TextPopper");
		textPopperPool.Init((11*LEVEL_HEIGHT));
		
		popStarPool = new Pool("PopStar");
		// 313 matches the number of stars SetState starts when the bonus phase opens.
		popStarPool.Init(313);
		
		GameObject.Find("Score").GetComponent<TextMesh>().text = "0";
		
		board = GameObject.Find("Board");
		// Init must run before SetState, because preparing the player ball uses the
		// ballPlayerWave, vectorDirection and nextBall references that Init looks up.
		Init();
		SetState(State.WAITING_FOR_PLAYER_TO_PLAY);
	}
	
	void Update() {
		if (state == State.BONUS_EXTRA_SHOOT)
			HandleBullet();
	}
	
	void HandleBullet() {
		// The shooter sits at (0, -5.438), so v points from it to the cursor; aiming is accepted
		// only within 80 degrees of straight up.
		Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector2 v = new Vector2(mouse.x, mouse.y + 5.438f);
		v.Normalize();
		if (Vector2.Angle(Vector2.up, v) <= 80) {
			// While the button is held, a bullet fires at most every 0.2 s and only with the
			// cursor above y = -5.118; the aim indicators still follow the cursor when the rate
			// limit blocks a shot.
			if (Input.GetMouseButton(0) 
                    && mouse.y > -5.118f
				    && Time.time - lastExtraShoot > 0.2f) {
				lastExtraShoot = Time.time;
				Bullet newBullet = (Instantiate(Resources.Load("Bullet"), 
					new Vector2(0, -5.438f), Quaternion.identity) as GameObject).GetComponent<Bullet>();
				newBullet.SetDirection(v);
			}
			if (Input.GetMouseButton(0)) {
				vectorDirection.transform.up = v;
				bulletShooter.transform.up = v;
			}
		}
	}
	
	public void SetScore(int _score) {
		score = _score;
		GameObject.Find("Score").GetComponent<IntTracker>().SetValue(score);
	}

	public int GetScore() {
		return score;
	}

	/// <summary>
	/// Only the bonus and waiting states have entry actions; the other states are just recorded.
	/// </summary>
	void SetState(State nstate) {
		state = nstate;
		switch (state) {
		case State.BONUS_EXTRA_SHOOT:
			Instantiate(Resources.Load("PopupBonus"), Vector2.zero, Quaternion.identity);

			// Each star appears at a random moment within the 7-second bonus window.
			for (int i=0;i<313;i++)
				StartCoroutine(this.WaveExplosion(UnityEngine.Random.Range(0.0f, 7.0f) ));
			bulletShooter.SetActive(true);
			StartCoroutine(RestoreNormalMode());
			break;
		case State.WAITING_FOR_PLAYER_TO_PLAY:
			bulletShooter.SetActive(false);
			PreparePlayerBall();
			break;
		}
	}
	
	/// <summary>
	/// After the delay, places one pooled star at a random point with x in -3.6..3.6 and y in
	/// -6.4..6.4, then gives it a random size and orientation.
	/// </summary>
	IEnumerator WaveExplosion(float _delay) {
		yield return new WaitForSeconds(_delay);
		GameObject go = popStarPool.Instantiate(new Vector2(UnityEngine.Random.Range(-3.6f, 3.6f),
			UnityEngine.Random.Range(-6.4f, 6.4f)));
		// Random scale
		float scale = UnityEngine.Random.Range(0.1f, 0.5f);
		go.transform.localScale = new Vector2(scale, scale);
		// Random rotation
		go.transform.up = new Vector2(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f)).normalized;
	}
	
	IEnumerator RestoreNormalMode() {
		// 101 steps of 0.07 s (about 7.07 s) lower the progress bar target from 1.0 to 0.0, so a
		// full bar no longer sends EnvironmentEvolution back into the bonus. The loose-ball pass
		// then resumes the turn cycle.
		float time = 7;
		for (int p=0;p<=100;p++) {
			yield return new WaitForSeconds(time/100);
			progressBar.GetComponent<ProgressBar>().SetTarget((100 - p)/100.0f);
		}
		StartCoroutine(CheckStickToTop(0, 0));
	}

	void Init() {
		// Picks one of four entry layouts for all balls: 0 scatters them randomly, 1 starts each
		// at y = -10 below its slot, 2 mirrors x and multiplies it by 5 (slot x 1.2 starts at
		// -6.0), and 3 has no case and leaves each where the pool placed it.
		int topType = UnityEngine.Random.Range(0, 4);
		for (int y=0; y<LEVEL_HEIGHT; y++)
			for (int x=0; x<11 && (y%2)==0 || x<10; x++) {
				Ball.Kind kind;
				// Normal mode reads each cell from the current level of the chosen world, while
				// other modes ask Ball.RandomKind(true).
				if (Intent.gameMode == GameMode.NORMAL)
					kind = Intent.GetWorld().Get(Intent.level_id).ballKind(x, y);
				else
					kind = Ball.RandomKind(true);
				// Cells of kind NONE stay null in the grid.
				if (kind != Ball.Kind.NONE) {
					GameObject go = ballPool.Instantiate(Vector2.zero);
					go.GetComponent<Ball>().SetTopXY(x, y, Vector2.up);
					go.transform.parent = board.transform;
					go.GetComponent<Ball>().SetState(Ball.State.TOWARD_FIX_TO_TOP);
					go.GetComponent<Ball>().SetKind(kind);
					grid[x, y] = go.GetComponent<Ball>();

					Vector2 opos = go.GetComponent<Ball>().worldTopPosition();
					switch (topType) {
					case 0:
						go.transform.localPosition = new Vector2(UnityEngine.Random.Range(-10.0f, 10.0f),
							UnityEngine.Random.Range(-10.0f, 10.0f));
						break;
					case 1:
						opos.y = -10;
						go.transform.localPosition = opos;
						break;
					case 2:
						opos.x *= -5.0f;
						go.transform.localPosition = opos;
						break;
					}
				}
			}
		ballPlayerWave = GameObject.Find("BallPlayerWave");
		vectorDirection = GameObject.Find("VectorDirection");
		bulletShooter = GameObject.Find("BulletShooter");
		progressBar = GameObject.Find("ProgressBar");
		nextBall = GameObject.Find("NextBall").GetComponent<Ball>();
		// nextBall is the preview: it stays still and gets a random kind, which PreparePlayerBall
		// hands to the first player ball.
		nextBall.GetComponent<Ball>().SetState(Ball.State.JUST_STANDING);
		nextBall.SetRandomKind();
	}
	
	public void LaunchedBallHasBeenLaunched() {
		launchedBallCount++;
	}
	
	/// <summary>
	/// Swaps only the kinds of the loaded ball and the preview, and only between shots.
	/// </summary>
	public void SwitchBall() {
		if (state == State.WAITING_FOR_PLAYER_TO_PLAY) {
			Ball.Kind kind = playerBall.GetComponent<Ball>().kind;
			playerBall.GetComponent<Ball>().SetKind(nextBall.kind);
			nextBall.SetKind(kind);
		}
	}
	
	/// <summary>
	/// Balls register or clear their cell here; unlike IsPlaceFree and GridBall, no bounds check is
	/// made.
	/// </summary>
	public void Book(int x, int y, Ball ball) {
		grid[x, y] = ball;
	}
	
	/// <summary>
	/// Cells outside the board report not free, so callers get false instead of an index error.
	/// </summary>
	public bool IsPlaceFree(int x, int y) {
        if (x < 0)
			return false;
		if ((y%2) == 0 && x >= 11)
			return false;
		if ((y%2) != 0 && x >= 10)
			return false;
        if (y < 0)
            return false;
        if (y >= GRID_MAX_HEIGHT)
            return false;
		return grid[x, y] == null;
	}
	
	public bool IsABallPresent(int x, int y) {
		return GridBall(x, y) != null;
	}
	
	/// <summary>
	/// The arguments are ignored; CheckBoard reads the cell from launchedBall, which must still be
	/// set when this is called.
	/// </summary>
	public void LaunchedBallHasArrived(int x, int y) {
		StartCoroutine(CheckBoard());
	}
    
	IEnumerator CheckBoard() {
		int x = launchedBall.topx;
		int y = launchedBall.topy;
		// The cell and the explosive flag must be read before launchedBall is cleared below.
		bool explosive = launchedBall.GetExplosive();
        launchedBall = null;
		SetState(State.CHECKING_BOARD);
		int pointsEarned = 0;
		
		List<Ball> result = new List<Ball>();
		List<Ball> seen = new List<Ball>();
		// An explosive ball removes every ball within two hex steps; a normal ball removes its
		// connected same-kind group only if the group, landed ball included, has at least 3 balls.
		if (explosive) {
			RecExplosive(x, y, result, seen, 2);
		} else {
			RecTouching(x, y, BallKind(x, y), result, seen);
			if (result.Count < 3)
				result.Clear();
		}
		
		foreach (Ball ball in result) {
			// The cell is cleared before the explosion so the loose-ball pass no longer counts
			// these balls as connected.
			Book(ball.topx, ball.topy, null);
            pointsEarned += ball.Explode(1.0f);
		}
		yield return new WaitForSeconds(0);
		StartCoroutine(CheckStickToTop(0, pointsEarned));
	}
	
	public void AddScore(int _point) {
        SetScore(GetScore() + _point);
	}
	
	/// <summary>
	/// Removes the balls no longer connected to row 0 and adds their Detach points to the points
	/// passed in, then grows the progress bar and the score. It ends the round as a win if the grid
	/// is empty and continues with EnvironmentEvolution otherwise.
	/// </summary>
	IEnumerator CheckStickToTop(float _delay, int points) {
		SetState(State.CHECKING_BOARD);
		int pointsEarned = points;

		yield return new WaitForSeconds(_delay);
		
		List<Ball> allBalls = new List<Ball>();
		for (int y=0; y<GRID_MAX_HEIGHT; y++)
			for (int x=0; x<11 && (y%2)==0 || x<10; x++) {
				Ball ball = GridBall(x, y);
				if (ball != null)
					allBalls.Add(ball);
			}
		List<Ball> result = new List<Ball>();
		List<Ball> seen = new List<Ball>();
		// Flood-fills from every top-row cell with kind ANY; seen is shared, so each ball is
		// visited once across the 11 starts, and whatever stays in allBalls is hanging loose.
		for (int x=0; x<11; x++)
			RecTouching(x, 0, Ball.Kind.ANY, result, seen);
		foreach (Ball ball in result)
			allBalls.Remove(ball);
		foreach (Ball ball in allBalls) {
			Book(ball.topx, ball.topy, null);
			pointsEarned += ball.Detach();
		}
		
		// Each point fills 0.7% of the bar; for example 30 points raise the target by 0.21.
		progressBar.GetComponent<ProgressBar>().AddTarget(0.007f * pointsEarned);
		
		AddScore(pointsEarned);
		if (AvailableTopBalls().Count == 0)
			GameOver(GameOverReason.WIN);
		else	
			StartCoroutine(EnvironmentEvolution());
	}
	
	IEnumerator EnvironmentEvolution() {
		// Whenever the launch count is a multiple of 5 at this point, the board moves down and
		// gets 0.5 s before the ground check.
		if (launchedBallCount % 5 == 0) {
			GameObject.Find("Board").GetComponent<Board>().MoveDown();
			yield return new WaitForSeconds(0.5f);
		} else
			yield return new WaitForSeconds(0);
		// Losing takes priority over the bonus; a target of at least 1.0 starts the bonus phase,
		// and otherwise the next ball is prepared.
		if (ABallTouchesTheGround())
			GameOver(GameOverReason.LOSE);
		else if (progressBar.GetComponent<ProgressBar>().GetTarget() >= 1.0f)
			SetState(State.BONUS_EXTRA_SHOOT);
		else
			SetState(State.WAITING_FOR_PLAYER_TO_PLAY);
	}
	
	/// <summary>
	/// Any grid ball at or below world y = -4.0 counts as touching the ground; world positions are
	/// used, not grid rows.
	/// </summary>
	bool ABallTouchesTheGround() {
		foreach (Ball ball in AvailableTopBalls()) {
			Vector3 pos = ball.transform.position;
			if (pos.y <= -4.0f)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shows the end panel. In normal mode a win records level progress and a loss spends a life;
	/// arcade mode only hides the next-level button and clears the message.
	/// </summary>
	void GameOver(GameOverReason _reason) {		
		SetState(State.GAME_OVER);
		GameObject.Find("Board").GetComponent<Board>().GetOut();
		Instantiate(Resources.Load("Shadow"), Vector2.zero, Quaternion.identity);
		GameObject go = Instantiate(Resources.Load("GameOverPanel"), Vector2.zero, Quaternion.identity) as GameObject;
		
		go.transform.FindChild("LaunchedBubblesText").GetComponent<TextMesh>().text = Language.Auto(
			"Launched bubbles : ",
			"Bulles envoyées : ",
			"Burbujas enviado : ") + launchedBallCount;
		go.transform.FindChild("IntTracker").GetComponent<IntTracker>().SetValue(GetScore());


		if (Intent.gameMode == GameMode.NORMAL) {
			if (_reason == GameOverReason.WIN) {
				FindObjectOfType<TopDownPusher>().Release();
                GameObject.Find("MusicManager").GetComponent<MusicManager>().PlayWin();
				// Saved progress per world is the highest level won, so replaying an earlier level
				// never lowers it.
				if (Intent.level_id > PlayerPrefs.GetInt(Intent.GetWorld().PrefsKey(), 0)) {
					PlayerPrefs.SetInt(Intent.GetWorld().PrefsKey(), Intent.level_id);
				}
				if (Intent.GetWorld() is WorldEasy) {
					if (Intent.level_id == 10) {
						AchievementGG.ValidOnce(AchievementGG.ID_EASY_LEVEL_10);
					}
					if (Intent.level_id == 100) {
						AchievementGG.ValidOnce(AchievementGG.ID_EASY_LEVEL_100);
					}
					if (Intent.level_id == 250) {
						AchievementGG.ValidOnce(AchievementGG.ID_EASY_LEVEL_250);
					}
				} else if (Intent.GetWorld() is WorldNormal) {
					if (Intent.level_id == 10) {
						AchievementGG.ValidOnce(AchievementGG.ID_NORMAL_LEVEL_10);
					}
					if (Intent.level_id == 100) {
						AchievementGG.ValidOnce(AchievementGG.ID_NORMAL_LEVEL_100);
					}
					if (Intent.level_id == 250) {
						AchievementGG.ValidOnce(AchievementGG.ID_NORMAL_LEVEL_250);
					}
				}
				go.transform.FindChild("GameOverText").GetComponent<TextMesh>().text = Language.Auto(
					"You win !",
					"Bravo !",
					"Bravo !");
			} else {
				// The stored life count drops by one and is floored at 0.
				int afterLife = PlayerPrefs.GetInt("life", LifeText.LIFE_MAX) - 1;
				PlayerPrefs.SetInt("life", afterLife <= 0 ? 0 : afterLife);
				// Dropping from a full count stores the start time in life_start_time; reaching 0
				// calls ActivateNotification, and any exception it throws is ignored.
				if (afterLife == (LifeText.LIFE_MAX-1))
					PlayerPrefs.SetString("life_start_time", string.Empty + LifeText.time());
				else if (afterLife == 0) {
					try {
						LifeText.ActivateNotification();
					} catch {
						// Nothing
					}
				}
				
				go.transform.FindChild("NextLevelButton").gameObject.SetActive(false);
				go.transform.FindChild("GameOverText").GetComponent<TextMesh>().text = Language.Auto(
					"You lose !\nTry again !",
					"Perdu !\nRéessaie !",
					"Perdido !\nInténtalo de nuevo !");
			}
			
			go.transform.FindChild("ShowLeaderboard").gameObject.SetActive(false);
		} else if (Intent.gameMode == GameMode.ARCADE) {
			go.transform.FindChild("NextLevelButton").gameObject.SetActive(false);
			go.transform.FindChild("GameOverText").GetComponent<TextMesh>().text = string.Empty;
		}
		
		// Both modes show the arcade highscore; only an arcade score can beat it or be reported.
		int highscore = PlayerPrefs.GetInt("highscore_arcade", 0);
		if (Intent.gameMode == GameMode.ARCADE && GetScore() > highscore) {
			PlayerPrefs.SetInt("highscore_arcade", GetScore());
			highscore = GetScore();
			go.transform.FindChild("Highscore").GetComponent<TextMesh>().text = Language.Auto(
				"New highscore !",
				"Nouveau record !",
				"Nuevo record !");
		} else
			go.transform.FindChild("Highscore").GetComponent<TextMesh>().text = Language.Auto(
				"Highscore : ",
				"Record : ",
				"Record : ") + highscore;
		// Report score :
		if (PlayerPrefs.GetInt("gpg_refused", 0) == 0 
            	|| PlayerPrefs.GetInt("HasGrantedAtLeastOnce", 0) == 1) {
			// Sign-in is attempted unless the player refused it and never granted it; the score is
			// reported only after a successful sign-in and only in arcade mode.
			Action<bool> onSuccess = delegate(bool successed) {
				if (successed && Intent.gameMode == GameMode.ARCADE) {
					Social.ReportScore(GetScore(), "YOUR_LEADERBOARD_ID", delegate(bool success) {
						// ok
					});
				}
			};
			Social.localUser.Authenticate(onSuccess);
		}
	}

	/// <summary>
	/// Returns every ball in the grid, scanned row by row; an empty result is what CheckStickToTop
	/// treats as a win.
	/// </summary>
	List<Ball> AvailableTopBalls() {
		List<Ball> balls = new List<Ball>();
		for (int y=0; y<GRID_MAX_HEIGHT; y++)
			for (int x=0; x<11 && (y%2)==0 || x<10; x++) {
				Ball ball = GridBall(x, y);
				if (ball != null)
					balls.Add(ball);
			}
		return balls;
	}
	
	/// <summary>
	/// Removes the ball at (x, y) from allBalls, then follows the two cells in the next row
	/// (columns x and x-1 from an even row, x and x+1 from an odd row); each path stops at the
	/// first empty or out-of-range cell.
	/// </summary>
	void RecDig(int x, int y, List<Ball> allBalls) {
		Ball other = GridBall(x, y);
		if (other == null)
			return;
		if (allBalls.Contains(other))
			allBalls.Remove(other);
		
		if ((y%2) == 0) {
			RecDig(x, y + 1, allBalls);
			RecDig(x-1, y + 1, allBalls);
		} else {
			RecDig(x, y + 1, allBalls);
			RecDig(x+1, y + 1, allBalls);
		}
	}

	/// <summary>
	/// depth counts the steps left: calls at depth 2, 1 and 0 add their ball and the call at -1
	/// returns, so the blast reaches cells up to two steps from the centre. Cells reached by
	/// several paths are added once thanks to the Contains check.
	/// </summary>
	void RecExplosive(int x, int y, List<Ball> result, List<Ball> seen, int depth) {
		if (depth + 1 == 0)
			return;
		Ball b = GridBall(x, y);
		if (b != null && !result.Contains(b))
			result.Add(b);
		
		RecExplosive(x-1, y, result, seen, depth-1);
		RecExplosive(x+1, y, result, seen, depth-1);
		// Even rows have their diagonal neighbours at columns x-1 and x, and odd rows at x and
		// x+1, matching the half-cell offset of odd rows.
		if ((y%2)==0) {
			RecExplosive(x-1, y-1, result, seen, depth-1);
			RecExplosive(x, y-1, result, seen, depth-1);
			RecExplosive(x-1, y+1, result, seen, depth-1);
			RecExplosive(x, y+1, result, seen, depth-1);
		} else {
			RecExplosive(x+1, y-1, result, seen, depth-1);
			RecExplosive(x, y-1, result, seen, depth-1);
			RecExplosive(x+1, y+1, result, seen, depth-1);
			RecExplosive(x, y+1, result, seen, depth-1);
		}
	}
	
	/// <summary>
	/// Depth-first flood fill over the six hex neighbours. seen makes each cell, empty ones
	/// included, be handled once, and a ball is expanded and added after its neighbours only if it
	/// matches kind, or always when kind is ANY. For example, three adjacent balls of one kind give
	/// a result of 3.
	/// </summary>
	void RecTouching(int x, int y,
		Ball.Kind kind, List<Ball> result, List<Ball> seen) {
		Ball b = GridBall(x, y);
		if (seen.Contains(b)) return;
		seen.Add(b);
		if (b != null && !result.Contains(b)) {
			if (BallKind(x, y) == kind || kind == Ball.Kind.ANY) {
				RecTouching(x-1, y, kind, result, seen);
				RecTouching(x+1, y, kind, result, seen);
				if ((y%2)==0) {
					RecTouching(x-1, y-1, kind, result, seen);
					RecTouching(x, y-1, kind, result, seen);
					RecTouching(x-1, y+1, kind, result, seen);
					RecTouching(x, y+1, kind, result, seen);
				} else {
					RecTouching(x+1, y-1, kind, result, seen);
					RecTouching(x, y-1, kind, result, seen);
					RecTouching(x+1, y+1, kind, result, seen);
					RecTouching(x, y+1, kind, result, seen);
				}
				result.Add(b);
			}
		}
	}
	
	/// <summary>
	/// Empty or out-of-range cells report NONE.
	/// </summary>
	private Ball.Kind BallKind(int x, int y) {
		if (GridBall(x, y) != null)
			return GridBall(x, y).kind;
		return Ball.Kind.NONE;
	}

	/// <summary>
	/// True when any of the six hex neighbours of (nx, ny) holds a ball; out-of-range neighbours
	/// count as empty.
	/// </summary>
	public bool HasNeighbor(int nx, int ny) {
		if ((ny%2)==0)
			return IsABallPresent(nx-1, ny-1) || IsABallPresent(nx, ny-1)
				|| IsABallPresent(nx-1, ny+1) || IsABallPresent(nx, ny+1)
				|| IsABallPresent(nx-1, ny) || IsABallPresent(nx+1, ny);
		else
			return IsABallPresent(nx+1, ny-1) || IsABallPresent(nx, ny-1)
				|| IsABallPresent(nx+1, ny+1) || IsABallPresent(nx, ny+1) 
				|| IsABallPresent(nx-1, ny) || IsABallPresent(nx+1, ny);
	}
	
	/// <summary>
	/// Bounds-checked grid read: cells outside the board read as null, so the recursive searches
	/// can step past the edges.
	/// </summary>
	Ball GridBall(int x, int y) {
		if (x < 0)
			return null;
		if ((y%2) == 0 && x >= 11)
			return null;
		if ((y % 2) != 0 && x >= 10)
			return null;
        if (y < 0)
            return null;
        if (y >= GRID_MAX_HEIGHT)
            return null;
		return grid[x, y];
	}
	
	/// <summary>
	/// Loads a new player ball at (0, -4.64) with the preview's kind, then rerolls the preview. 5
	/// of the 100 values of Random.Range(0, 100) give an explosive ball, and the rest pick from the
	/// kinds still on the board.
	/// </summary>
	void PreparePlayerBall() {
		ballPlayerWave.SetActive(true);
		vectorDirection.GetComponent<SpriteRenderer>().enabled = true;
		playerBall = ballPool.Instantiate(new Vector2(0, -4.64f));
		playerBall.GetComponent<Ball>().SetState(Ball.State.READY_TO_LAUNCH);
		playerBall.GetComponent<Ball>().SetKind(nextBall.kind);
		if (UnityEngine.Random.Range(0, 100) < 5)
			nextBall.GetComponent<Ball>().SetKind(Ball.Kind.EXPLOSIVE);
		else
			nextBall.GetComponent<Ball>().SetRandomKindFrom(PresentKinds());
	}

	/// <summary>
	/// Distinct kinds on the grid, in the order first met scanning row by row; the list is empty
	/// when the grid is.
	/// </summary>
	List<Ball.Kind> PresentKinds() {
		List<Ball.Kind> kinds = new List<Ball.Kind>();
		for (int y=0; y<GRID_MAX_HEIGHT; y++)
			for (int x=0; x<11 && (y%2)==0 || x<10; x++) {
				Ball ball = GridBall(x, y);
				if (ball != null && !kinds.Contains(ball.kind))
					kinds.Add(ball.kind);
			}
		return kinds;
	}
}
