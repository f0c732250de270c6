/*
 * Shows the death screen. App calls update each frame while this mode is active, and a click on
 * any Button found by a raycast through modeCamera disables that camera and sets finished. App
 * answers that by resetting the clock and returning to pre-party.
 */
using UnityEngine;

public class DeadMode : MonoBehaviour {
	
	public Camera modeCamera;
	
	public Button exitButton;
	
	public TextMesh gotchaText;
	public TextMesh scoreValueText;
	
	public bool finished;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void close() {
		modeCamera.enabled = false;
		finished = true;
	}
	
	public void update(float duration){
		if (Input.GetMouseButtonDown (0)) {
			Button someButton = getButtonUnderScreenCoord(Input.mousePosition);
			if (someButton) {
				close();
			}
		}
	}
	
	public Button getButtonUnderScreenCoord(Vector3 coord) {
		Ray testRay = modeCamera.ScreenPointToRay(coord);
		
		RaycastHit[] hits = Physics.RaycastAll(testRay);
		foreach (RaycastHit aHit in hits) {
			Button myButton = aHit.collider.gameObject.GetComponent<Button>();
			if (myButton != null) {
				return myButton;
			}
		}
		
		return null;
	}
}
