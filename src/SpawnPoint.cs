using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    
	// Use this for initialization
	void Start ()
	{
		// The sprite only marks the spot in the editor and is hidden when play starts.
		this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
