/*
 * Sets wasReached once a collider belonging to the Player enters this trigger, whether the Player
 * is on it, on its children or on any ancestor; nothing here clears the flag.
 */
using UnityEngine;

public class Exit : MonoBehaviour {

	public bool wasReached;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		Player player = null;
		Transform collider = other.transform;
		
		player = collider.GetComponentInChildren<Player>();
		
		if (player == null) {
			while (collider.parent) {
				collider = collider.parent;
				player = collider.GetComponent<Player>();
				if (player) {
					wasReached = true;
				}
			}
		} else {
			wasReached = true;
		}
	}
}
