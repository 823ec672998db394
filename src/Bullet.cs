/*
 * Moves a shot along a given direction and, only during the extra-shoot bonus, reacts to what it
 * hits: fixed balls and the pusher make it explode, and the side bounds bounce it back.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

       private float              speed = 9;
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetDirection (Vector2 _direction) {
		// Speed is fixed at 9, so a longer direction vector gives a faster shot; the sprite is
		// still aimed along the normalized direction.
		GetComponent<Rigidbody2D>().velocity = _direction * speed;
		transform.up = _direction.normalized;
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (GameObject.Find("Party").GetComponent<Party>().state==Party.State.BONUS_EXTRA_SHOOT){
		// A ball not fixed to the board is ignored, so the shot flies on without exploding.
		if (other.gameObject.GetComponent<Ball>() != null && other.gameObject.GetComponent<Ball>().state != Ball.State.FIXED_TO_TOP){
			return;
		}
		if (other.gameObject.GetComponent<Ball>() != null || other.gameObject.GetComponent<TopDownPusher>()!= null){
		GameObject.Find("Party").GetComponent<Party>().waveExplosionPool.Instantiate(transform.position);
		GetComponent<ParticleSystem>().Play();
		GetComponent<SpriteRenderer>().enabled = false;               
		GetComponent<Rigidbody2D>().isKinematic = true;
		// The shot is hidden and frozen but lives one more second so its particle effect can play.
		Destroy(gameObject,1);
				
		if (other.gameObject.GetComponent<Ball>() != null) {
			Ball ball = other.gameObject.GetComponent<Ball>();
			GameObject.Find("Party").GetComponent<Party>().Book(ball.topx,ball.topy,null);
			GameObject.Find("Party").GetComponent<Party>().AddScore(ball.Explode(0));
		}
		} 
		else if (other.gameObject.name == "LeftBound" || other.gameObject.name == "RightBound"){
		Vector2 vel = GetComponent<Rigidbody2D>().velocity;
		// Flipping only the x velocity mirrors the path, so (3,4) becomes (-3,4).
		vel.x = vel.x*-1;
		GetComponent<Rigidbody2D>().velocity = vel;
		transform.up = vel.normalized;
		}
		}
	}
	
}
