/*
 * Spins the object about z at spinRate degrees per second times a random multiplier. Each enable
 * picks a new starting angle and multiplier, so with -360 and a multiplier of 2 it turns -720
 * degrees a second.
 */
using UnityEngine;

public class DrunkSwirl : MonoBehaviour {
	
	public float spinRate = -360;
	
	private float spinMultiplier = 1;
	
	public float randSpinFactorMin = 0.5f;
	public float randSpinFactorMax = 5.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable() {
		transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
		spinMultiplier = Random.Range(randSpinFactorMin, randSpinFactorMax);
	}
	
	// Update is called once per frame
	void Update () {
		float dur = Time.deltaTime;
		transform.localRotation = Quaternion.Euler(0, 0, transform.localRotation.eulerAngles.z + (spinRate * dur * spinMultiplier));
	}
}
