/*
 * A bubble on the shooter board. It is aimed and launched from the pointer, chooses a grid cell
 * when it touches a fixed ball or a TopDownPusher, glides there, and tells Party when the last
 * launched ball arrives. Update handles aiming and FixedUpdate handles gliding, both according to
 * State. SetState also sets the collider and rigidbody, so every state change should go through
 * it. Cells map to Board-local positions through worldTopPosition and back through
 * discreteTopPosition. A removed ball either falls (Detach) or bursts (Explode), then returns to
 * its pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ball : Poolable {

	public enum State {FIXED_TO_TOP, TOWARD_FIX_TO_TOP, READY_TO_LAUNCH, LAUNCHED, EXPLODED, JUST_STANDING};
	public enum Kind {RED, GREEN, YELLOW, BLUE, BLACK, NONE, ANY, EXPLOSIVE};

	/// <summary>
	/// Assign this through SetState, because assigning it directly skips the physics settings.
	/// </summary>
	public State state;
	/// <summary>
	/// The grid column and row. Row 0 is the top, and odd rows are shifted half a cell to the
	/// right.
	/// </summary>
	public int topx, topy;
	/// <summary>
	/// The local distance moved per physics step while gliding to the cell, and also the distance
	/// at which the ball snaps into place.
	/// </summary>
	float speed = 0.2f;

	public Kind kind;

	public Sprite red, blue, yellow, green, black, explosiveSprite;

	/// <summary>
	/// The velocity magnitude at launch; the aim direction is normalized before it is multiplied by
	/// this.
	/// </summary>
	public float launch_speed;
	
	// Use this for initialization
	void Start () {
	}
	protected override void OnActive(bool _active) {
		// A ball back from the pool is shown again, off the board, with no fall and no speed.
		if (_active) {
			transform.parent = null;
			GetComponent<SpriteRenderer>().enabled = true;
			GetComponent<Rigidbody2D>().gravityScale = 0;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}
	}
	
	/// <summary>
	/// Gives the ball an upward push plus gravity so it drops away. Update repools it once it is
	/// below y -7.04. Returns the point count shown.
	/// </summary>
	public int Detach() {
		PopText("+1");
		GetComponent<Rigidbody2D>().AddForce(Vector2.up * 200);
		GetComponent<Rigidbody2D>().gravityScale = 2;
		SetState(State.EXPLODED);
		return 1;
	}

	IEnumerator Repool(float delay) {
		yield return new WaitForSeconds(delay);
		pool.Release(gameObject);
	}

	void PopText(string text) {
		Color c;

		// Takes a TextPopper from Party's pool at this ball's position and tints it by kind.
		// EXPLOSIVE, NONE and ANY get white.
		TextPopper popper = GameObject.Find("Party").GetComponent<Party>().textPopperPool.Instantiate(transform.position).GetComponent<TextPopper>();
		switch (kind) {
		case Kind.RED:
			c = HexToColor("BB2318");
			break;
		case Kind.BLUE:
			c = HexToColor("0074AC");
			break;
		case Kind.BLACK:
			c = Color.black;
			break;
		case Kind.GREEN:
			c = HexToColor("00742A");
			break;
		case Kind.YELLOW:
			c = HexToColor("BDBF1A");
			break;
		default :
			c = Color.white;
			break;
		}

		popper.SetColor(c);
		popper.SetText(text);
	}

	Color HexToColor(string hex) {
		// Expects six hex digits RRGGBB with no prefix. For example, "FF8000" gives r 255, g 128,
		// b 0, with full alpha.
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r,g,b, 255);
	}

	public bool GetExplosive() {
		return kind == Kind.EXPLOSIVE;
	}
	/// <summary>
	/// Hides the sprite, plays particles and a wave effect, and repools the ball after one second.
	/// Returns the point count shown.
	/// </summary>
	public int Explode(float delay) {
		PopText("+3");
		GameObject.Find("MusicManager").GetComponent<MusicManager>().PlayTouched();
		GameObject.Find("Party").GetComponent<Party>().waveExplosionPool.Instantiate(transform.position);
		GetComponent<ParticleSystem>().Play();
		GetComponent<SpriteRenderer>().enabled = false;

		StartCoroutine(Repool(1));
		
		SetState(State.EXPLODED);
		return 3;
	}


	/// <summary>
	/// Picks a free cell near the rounded (x, y). It tries the rounded cell first, then the
	/// neighbour on the side the raw value leans toward (x before y), then pulls the off-edge
	/// columns -1 and 11 back inside. For example, (3.3, 2.0) rounds to (3, 2); if that cell is
	/// taken, it tries (4, 2).
	/// </summary>
	public void SetTopXY(float x, float y, Vector2 velocity) {
		Party party  = GameObject.Find("Party").GetComponent<Party>();
		int thex = Mathf.RoundToInt(x);
		int they = Mathf.RoundToInt(y);
		Debug.Log("start " + thex + " " + they);

		if (party.IsPlaceFree(thex, they)) {
			//ok
		} else if (x > thex && party.IsPlaceFree(thex+1, they)) {
			thex = thex + 1;
		} else if (x < thex && party.IsPlaceFree(thex-1, they)) {
			thex = thex - 1;
		} else if (y > they && party.IsPlaceFree(thex, they+1)) {
			they = they + 1; // goes down
		} else if (y < they && party.IsPlaceFree(thex, they-1)) {
			they = they - 1; // goes up
		} else if (thex == -1 && party.IsPlaceFree(0, they)) {
			thex = 0;
		} else if (thex == 11 && (they % 2) != 0 && party.IsPlaceFree(10, they)) {
			thex = 10;
		} else if (thex == -1 && party.IsPlaceFree(0, they+1)) {
			thex = 0;
			they = they + 1;
		} else if (thex == 11 && (they % 2) != 0 && party.IsPlaceFree(10, they+1)) {
			thex = 10;
			they = they + 1;
		} else {
			// This is the last resort: it walks down one row at a time, clamping the column to the
			// row's last column (11 on even rows, 10 on odd), until Party reports a free cell.
			if (thex < 0) {
				thex = 0;
			}
			do {
				they = they + 1;
				if (they % 2 == 0 && Mathf.RoundToInt(x) > 11) {
					thex = 11;
				} else if ((they % 2) != 0 && Mathf.RoundToInt(x) > 10) {
					thex = 10;
				}
			} while (!party.IsPlaceFree(thex, they));
		}

		Debug.Log("end " + thex + " " + they);
		// Reserves the cell in Party now, while the ball still has to glide to it in
		// TowardFixToTop.
		party.Book(thex, they, this);
		topx = thex;
		topy = they;
	}
	
	void FixedUpdate() {
		switch (state) {
		case State.TOWARD_FIX_TO_TOP:
			TowardFixToTop();
			break;
		}
	}

	void Update () {
		switch (state) {
		case State.READY_TO_LAUNCH:
			ReadyToLaunch();
			break;
		}
		// Any ball below this height goes back to the pool, and the falling balls from Detach rely
		// on this.
		if (transform.position.y < -7.04f) {
			StartCoroutine(Repool(0));
		}
	}

	void OnTriggerEnter2D( Collider2D other) {
		if (state == State.LAUNCHED) {
			// You hit another flying ball, don't do business...
			if (other.gameObject.GetComponent<Ball>() != null && other.gameObject.GetComponent<Ball>().state != State.FIXED_TO_TOP) {
				return;
			}
			// Touching a fixed ball or the pusher ends the flight. The ball stops, is parented
			// under Board so that localPosition matches the grid math, and then picks its cell.
			if (other.gameObject.GetComponent<Ball>() != null || other.gameObject.GetComponent<TopDownPusher>() != null) {
				// Backup the speed
				Vector2 speed = GetComponent<Rigidbody2D>().velocity;
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				transform.parent = GameObject.Find("Board").transform;
				Vector2 top = discreteTopPosition();
				SetTopXY(top.x, top.y, speed);
				SetState(State.TOWARD_FIX_TO_TOP);
			} else if (other.gameObject.name == "LeftBound" || other.gameObject.name == "RightBound") {
				// There is been a bounce
				Vector2 speed = GetComponent<Rigidbody2D>().velocity;
				// The launched collider is a trigger, so physics gives no bounce. Flipping x here
				// mirrors the ball off the side walls.
				speed.x *= -1;
				GetComponent<Rigidbody2D>().velocity = speed;
			}
		}
	}

	void ReadyToLaunch() {
		if (GameObject.Find("Party").GetComponent<Party>().state == Party.State.WAITING_FOR_PLAYER_TO_PLAY) {
			Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 direction = new Vector2(mouse.x - transform.position.x, mouse.y - transform.position.y);
			direction.Normalize();

			// Aim is allowed only within 80 degrees of straight up. Releasing the button fires,
			// unless the pointer is below y -5.118.
			if (Vector2.Angle(Vector2.up, direction) <= 80) {
				if (Input.GetMouseButtonUp(0) && mouse.y > -5.118f) {
					GetComponent<Rigidbody2D>().velocity = direction * launch_speed;
					SetState(State.LAUNCHED);
				}

				if (Input.GetMouseButton(0)) {
					// While the button is held, the aim arrow follows the direction.
					GameObject.Find("Party").GetComponent<Party>().vectorDirection.transform.up = direction;
				}
			}
		}
	}
	
	void TowardFixToTop() {
		// Moves speed units per step toward the cell, then snaps once within one step. For
		// example, a distance of 0.5 takes three steps at 0.2. If this is Party's launchedBall, it
		// reports the arrival.
		Vector2 pos = worldTopPosition();
		Vector2 cur = transform.localPosition;
		
		Vector2 distance = new Vector2(pos.x - cur.x, pos.y - cur.y);
		// if distance is near
		if (distance.magnitude <= speed) {
			cur = pos;
			SetState(State.FIXED_TO_TOP);

			// Is this the last launched ball?
			if (GameObject.Find("Party").GetComponent<Party>().launchedBall == this) {
				GameObject.Find("Party").GetComponent<Party>().LaunchedBallHasArrived(topx, topy);
			}
		} else {
			// else
			distance.Normalize();
			cur.x = cur.x + distance.x * speed;
			cur.y = cur.y + distance.y * speed;
		}

		transform.localPosition = cur;
	}
	
	/// <summary>
	/// Converts a cell to a Board-local position. Rows are 0.55 apart going down from -0.4, columns
	/// are 0.64 apart from -3.2, and odd rows add 0.32. For example, (2, 1) gives x -1.6 and y
	/// -0.95.
	/// </summary>
	public Vector2 worldTopPosition() {
		Vector2 worldtop;
		worldtop = new Vector2();
		worldtop.y = -topy * 0.55f - 0.4f;
		worldtop.x = -3.2f + (topy%2 == 0 ? 0 : 0.32f) + topx * 0.64f;
		return worldtop;
	}

	Vector2 discreteTopPosition() {
		// This is the inverse of worldTopPosition, rounded to the nearest cell. For example,
		// (-1.6, -0.95) maps back to (2, 1). The row is solved first because the x offset depends
		// on it.
		Vector2 result;
		result = new Vector2();
		Vector2 cur = transform.localPosition;

		result.y = (cur.y + 0.32f + 0.08f) / -0.55f;
		result.y = Mathf.RoundToInt(result.y);
		result.x = (cur.x - 0.08f - 0.32f  + 3.6f - (result.y%2 == 0 ? 0 : 0.32f)) / 0.64f;
		result.x = Mathf.RoundToInt(result.x);
		
		return result;
	}

	public static Kind KindFromId(int id) {
		// Ids 1 to 5 map to the five colours. Every other id gives NONE, and KindId maps the other
		// way.
		switch (id) {
		case 1:
			return Kind.RED;
		case 2:
			return Kind.BLUE;
		case 3:
			return Kind.YELLOW;
		case 4:
			return Kind.GREEN;
		case 5:
			return Kind.BLACK;
		default:
			return Kind.NONE;
		}
	}
	

	public static int KindId(Kind _kind) {
		switch (_kind) {
		case Kind.RED:
			return 1;
		case Kind.BLUE:
			return 2;
		case Kind.YELLOW:
			return 3;
		case Kind.GREEN:
			return 4;
		case Kind.BLACK:
			return 5;
		case Kind.NONE:
			return 0;
		// ANY and EXPLOSIVE have no id, so both log an error and return -1.
		case Kind.ANY:
			Debug.LogError("Kind.ANY doesnt have an id");
			return -1;
		default :
			Debug.LogError("Unknown kind " + _kind);
			return -1;
		}
	}

	/***************************
	 * Alloc
	 ****************************/
	public void SetRandomKind() {
		SetKind(RandomKind(false));
	}

	public static Kind RandomKind(bool availableNone) {
		// Integer Random.Range excludes the upper bound, so the result is 0 to 4 for the five
		// colours, or 0 to 5 when NONE is allowed. The final return is never reached.
		switch(Random.Range(0, availableNone ? 6 : 5)) {
		case 0: return Kind.RED;
		case 1: return Kind.GREEN;
		case 2: return Kind.YELLOW;
		case 3: return Kind.BLUE;
		case 4: return Kind.BLACK;
		case 5: return Kind.NONE;
		}
		return Kind.BLACK;
	}
	
	public void SetRandomKindFrom(List<Kind> kinds) {
		// An empty list falls back to any of the five colours.
		if (kinds.Count == 0) {
			SetRandomKind();
			return ;
		}
		SetKind(kinds[Random.Range(0, kinds.Count)]);
	}
	
	public void SetKind(Kind nkind) {
		// NONE and ANY keep the previous sprite. The Animator flag "Explosive" is set only for
		// EXPLOSIVE.
		kind = nkind;
		
		bool activateAnimExplosive = false;
		switch (kind) {
		case Kind.RED:
			GetComponent<SpriteRenderer> ().sprite = red;
			break;
		case Kind.BLUE:
			GetComponent<SpriteRenderer> ().sprite = blue;
			break;
		case Kind.YELLOW:
			GetComponent<SpriteRenderer> ().sprite = yellow;
			break;
		case Kind.GREEN:
			GetComponent<SpriteRenderer> ().sprite = green;
			break;
		case Kind.BLACK:
			GetComponent<SpriteRenderer> ().sprite = black;
			break;
		case Kind.EXPLOSIVE:
			activateAnimExplosive = true;
			GetComponent<SpriteRenderer> ().sprite = explosiveSprite;
			break;
		}
		GetComponent<Animator>().SetBool("Explosive", activateAnimExplosive);
	}
	
	/**********************
	 * Alloc
	 ***********************/
	public void SetState(State nstate) {
		// FIXED_TO_TOP makes the ball solid and kinematic. LAUNCHED also tells Party, hides the
		// aim wave and arrow, and records this ball as launchedBall. The other states make it a
		// dynamic trigger.
		state = nstate;
		
		switch (state) {
		case State.FIXED_TO_TOP:
			GetComponent<Collider2D>().enabled = true;
			GetComponent<Collider2D>().isTrigger = false;
			GetComponent<Rigidbody2D>().isKinematic = true;
			break;
		case State.EXPLODED:
			GetComponent<Collider2D>().isTrigger = true;
			GetComponent<Rigidbody2D>().isKinematic = false;
			break;
		case State.LAUNCHED:
			GameObject.Find("Party").GetComponent<Party>().LaunchedBallHasBeenLaunched();
			GameObject.Find("Party").GetComponent<Party>().ballPlayerWave.SetActive(false);
			GameObject.Find("Party").GetComponent<Party>().vectorDirection.GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("Party").GetComponent<Party>().launchedBall = this;
			GetComponent<Collider2D>().isTrigger = true;
			GetComponent<Rigidbody2D>().isKinematic = false;
			break;
		case State.TOWARD_FIX_TO_TOP:
			// The collider is turned off so the glide to the cell touches nothing on the way.
			GetComponent<Collider2D>().enabled = false;
			break;
		default:
			GetComponent<Collider2D>().isTrigger = true;
			GetComponent<Rigidbody2D>().isKinematic = false;
			break;
		}
	}
}
