/*
 * A button labelled by group and id that keeps an availability flag in step with its look:
 * setAvailable tints every child sprite white when enabling, or sets their alpha to 0.1 when
 * disabling.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	private bool available = true;
	public bool isSelected;

	public string group;
	public string id;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void setAvailable(bool shouldBeEnabled) {
		SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
		if (shouldBeEnabled) {
			foreach (SpriteRenderer aThing in sprites) {
				aThing.color = Color.white;
			}
		} else {
			foreach (SpriteRenderer aThing in sprites) {
				aThing.color = new Color(255,255,255,0.1f);
			}
		}
		
		available = shouldBeEnabled;
	}

	public bool isAvailable() {
		return available;
	}
}
