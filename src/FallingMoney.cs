/*
 * Makes a falling money piece drift. Two cycle positions in 0..1 bounce back and forth at
 * velocityWobbleCycleRate, and each Update turns them into a wobble vector that pushes the
 * Rigidbody2D. Touching anything other than the player deactivates the piece. OnEnable randomizes
 * the rotation, cycle positions and directions, so reused pieces differ.
 */
using UnityEngine;

public class FallingMoney : MonoBehaviour {
	
	private const float VELOCITY_FORCE = 100;
	
	public Vector3 velocityWobbleAmount;
	public Vector3 velocityWobbleScale = new Vector3(1, 1, 0);
	
	public Vector3 velocityWobbleCycleRate;
	
	private Vector3 velocityWobbleDirection = new Vector3(1, 1, 0);
	
	private Vector3 velocityWobbleNow;
	
	private Vector3 velocityWobbleCyclePosition;
	
	// Use this for initialization
	void Start () {

	}
	
	
	void OnEnable() {
		transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
		velocityWobbleCyclePosition.x = Random.Range(0.0f, 1.0f);
		velocityWobbleCyclePosition.y = Random.Range(0.0f, 1.0f);
		if (Random.value > 0.5f) {
			velocityWobbleDirection.x = -1;
		} else { velocityWobbleDirection.x = 1; }
		if (Random.value > 0.5f) {
			velocityWobbleDirection.y = -1;
		} else { velocityWobbleDirection.y = 1; }
	}
	
	// Update is called once per frame
	void Update () {

		float dur = Time.deltaTime;
		updateWobbleCycle(dur);
		
		// The push is the wobble times 100, weighted by this frame's deltaTime.
		rigidbody2D.AddForce(velocityWobbleNow * VELOCITY_FORCE * dur);
	}
	
	void updateWobbleCycle(float duration) {
		Vector3 newCyclePos = velocityWobbleCycleRate * duration;
		newCyclePos.Scale(velocityWobbleDirection);
		Vector3 basePos = velocityWobbleCyclePosition + newCyclePos;
		velocityWobbleCyclePosition.x = loopCycle(basePos.x);
		velocityWobbleCyclePosition.y = loopCycle(basePos.y);
		
		// Bounces at the edges: if loopCycle pulled the position down from above 1 the direction
		// becomes -1, and if it pulled it up from below 0 the direction becomes +1. For example,
		// 0.95 plus a rate of 0.2 over 0.5 s gives 1.05, which is clamped to 1, and the position
		// now moves down.
		if (velocityWobbleCyclePosition.x < basePos.x) {
			velocityWobbleDirection.x = -1;
		} else if (velocityWobbleCyclePosition.x > basePos.x) {
			velocityWobbleDirection.x = 1;
		}
		if (velocityWobbleCyclePosition.y < basePos.y) {
			velocityWobbleDirection.y = -1;
		} else if (velocityWobbleCyclePosition.y > basePos.y) {
			velocityWobbleDirection.y = 1;
		}
		velocityWobbleNow.x = Mathf.Lerp(-velocityWobbleAmount.x, velocityWobbleAmount.x, velocityWobbleCyclePosition.x) * velocityWobbleScale.x;
		// The y range runs from -amount to only 0.1 times amount, so the vertical wobble leans
		// mostly negative.
		velocityWobbleNow.y = Mathf.Lerp(-velocityWobbleAmount.y, velocityWobbleAmount.y * 0.1f, velocityWobbleCyclePosition.y) * velocityWobbleScale.y;
	}
	
	private float loopCycle(float cyclePos) {
		while (cyclePos > 1 || cyclePos < 0) {
			if (cyclePos > 1) {
				// Subtracting the excess leaves exactly 1, and the branch below leaves exactly 0,
				// so the loop ends after one pass with the value clamped.
				cyclePos -= cyclePos - 1;
			} else if (cyclePos < 0) {
				cyclePos -= cyclePos;
			}
		}
		return cyclePos;
	}
    void OnCollisionEnter2D(Collision2D coll) {
        bool hittingPlayer = false;
		Transform collider = coll.collider.transform;
		if (collider.GetComponentInChildren<Player>()) {
			hittingPlayer = true;
		} else {
			while (collider.parent) {
				collider = collider.parent;
				if (collider.GetComponent<Player>()) {
					hittingPlayer = true;
					break;
				}
			}
		}
		
		// Deactivating lets a Generator that spawned this piece reclaim it into its pool on that
		// Generator's next Update.
		if (!hittingPlayer) {
			gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		bool hittingPlayer = false;
		Transform collider = other.transform;
		if (collider.GetComponentInChildren<Player>()) {
			hittingPlayer = true;
		} else {
			while (collider.parent) {
				collider = collider.parent;
				if (collider.GetComponent<Player>()) {
					hittingPlayer = true;
					break;
				}
			}
		}
		
		if (!hittingPlayer) {
			gameObject.SetActive(false);
		}
	}
}
