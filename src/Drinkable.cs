/*
 * Gives a drink to a partygoer whose Head enters this trigger, finding its Partygoer on the head,
 * in its children or up the parent chain. The drink and its particle burst happen only when more
 * than 0.5 seconds have passed since that partygoer's lastDrinkTime.
 */
using UnityEngine;

public class Drinkable : MonoBehaviour {

	private const float DRINK_DELAY = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		Partygoer partygoer = null;
		Transform collider = other.transform;
		if (collider.GetComponent<Head>()) {
			partygoer = collider.GetComponentInChildren<Partygoer>();
			
			if (partygoer == null) {
				while (collider.parent) {
					collider = collider.parent;
					partygoer = collider.GetComponent<Partygoer>();
					if (partygoer) {
						break;
					}
				}
			}
		}
		
		if (partygoer && Time.time - partygoer.lastDrinkTime > DRINK_DELAY) {
			partygoer.takeDrink();
			particleSystem.Play();
		}
		
	}
}
