using UnityEngine;

/// <summary>
/// A level layout with its player spawn point and exit.
/// </summary>
public class Level : MonoBehaviour {

	
	private SpawnPoint[] spawnPoints;
	
	public SpawnPoint playerSpawn;
	public Exit exit;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void refresh() {
		spawnPoints = GetComponentsInChildren<SpawnPoint>();
		if (!playerSpawn) {
			// Every level must set playerSpawn; refresh throws without it.
			throw new UnityException("no player spawnpoint here! " + gameObject.name);
		}
	}
}
