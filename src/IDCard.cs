using UnityEngine;

/// <summary>
/// Shows a description string in its TextMesh.
/// </summary>
public class IDCard : MonoBehaviour {

	public TextMesh textArea;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setText(string description) {
		textArea.text = description;
	}
}
