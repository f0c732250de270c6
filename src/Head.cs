using UnityEngine;

/// <summary>
/// Marker component that Drinkable looks for.
/// </summary>
public class Head : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
