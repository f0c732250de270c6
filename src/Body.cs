/*
 * Records that this body collided with anything, and separately counts the collisions whose
 * collider, one of its children or any ancestor carries a Player; neither value is reset here.
 */
using UnityEngine;

public class Body : MonoBehaviour {

	public bool didCollide;
	
	public int playerCollisions;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		bool hittingPlayer = false;
		didCollide = true;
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
		
		if (hittingPlayer) {
			playerCollisions++;
		}
	}
}
