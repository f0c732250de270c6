/*
 * Spawns copies of a prefab from a reusable pool. Start pre-creates five inactive instances, and
 * generateOnCenter takes one from the pool (or makes a new one), places it at a random offset and
 * activates it. Each Update moves any active copy that has become inactive back into the pool.
 * When loops is set, Update also spawns copies on its own at random intervals, centred on
 * targetTransform if one is set, otherwise on this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Generator : MonoBehaviour {
	
	public GameObject prefabToGen;
	public Vector3 genOffsetMin = Vector3.zero;
	public Vector3 genOffsetMax = Vector3.zero;
	
	public float genDelayMin;
	public float genDelayMax;
	
	public int genCountMin;
	public int genCountMax;

	public float postGenDelay = 0.5f;
	
	public bool loops;
	
	public Transform targetTransform;
	public Transform parentTransform;
	
	float totalTime;
	int lastGenCount;
	float lastGenTime;
	
	int initialPoolSize = 5;
	
	Queue<GameObject> prefabPool = new Queue<GameObject>();
	List<GameObject> activePrefabs = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		for (int i = 0; i < initialPoolSize; i++) {
			prefabPool.Enqueue(makeNewPrefab());
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (loops) {
			float dur = Time.deltaTime;
			totalTime += dur;
			if (totalTime - lastGenTime > postGenDelay) {
				if (targetTransform) {
					generateOnCenter(targetTransform.position);
				}else {
					generate();
				}
				
				lastGenTime = totalTime;
				// The first spawn waits for postGenDelay as set in the inspector; every later gap
				// is drawn from genDelayMin..genDelayMax.
				postGenDelay = Random.Range(genDelayMin, genDelayMax);
				
				lastGenCount++;
			}
		}
		
		// Walking backwards keeps the indexes valid while Remove shrinks the list.
		for (int i = activePrefabs.Count - 1; i >= 0; i--) {
			GameObject curPrefab = activePrefabs[i];
			if (!curPrefab.activeSelf) {
				activePrefabs.Remove(curPrefab);
				prefabPool.Enqueue(curPrefab);
			}
		}
	}
	
	public void generate() {
		generateOnCenter(transform.position);
	}
	
	public void generateOnCenter(Vector3 globalPos) {
		GameObject gen = getPrefab();
		gen.transform.position = globalPos + getRandomOffset();
		if (parentTransform) {
			gen.transform.parent = parentTransform;
		}
		gen.SetActive(true);
		activePrefabs.Add(gen);
	}
	
	
	GameObject getPrefab() {
		
		if (prefabPool.Count > 0) {
			return prefabPool.Dequeue();
		} else {
			return makeNewPrefab();
		}
		
	}
	
	GameObject makeNewPrefab() {
		GameObject newPrefab = (GameObject)Instantiate(prefabToGen);
		newPrefab.SetActive(false);
		
		return newPrefab;
	}
	
	private Vector3 getRandomOffset(bool enableZ = false) {
		Vector3 offset = new Vector3(Random.Range(genOffsetMin.x, genOffsetMax.x),
		                             Random.Range(genOffsetMin.y, genOffsetMax.y),
		                             Random.Range(genOffsetMin.z, genOffsetMax.z));
		// Callers here pass no argument, so spawned copies keep the z of the spawn centre.
		if (!enableZ) {
			offset.z = 0;
		}
		
		return offset;
	}
	
	public void disableAll() {
		for (int i = activePrefabs.Count - 1; i >= 0; i--) {
			GameObject curPrefab = activePrefabs[i];
			curPrefab.SetActive(false);
			activePrefabs.Remove(curPrefab);
			prefabPool.Enqueue(curPrefab);
		}
	}
	
	/// <summary>
	/// Returns a new array with the active copies first and the pooled ones after; changing the
	/// array does not change the pool.
	/// </summary>
	public GameObject[] getAll() {
		List<GameObject> allPrefabs = new List<GameObject>();
		allPrefabs.AddRange(activePrefabs);
		allPrefabs.AddRange(prefabPool);
		
		return allPrefabs.ToArray();
	}
}
