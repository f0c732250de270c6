using UnityEngine;

public class Wings : MonoBehaviour
{
    
	public bool didCollide = false;
	public int playerCollisions = 0;
	/// <summary>
	/// Not changed here; a caller can compare it with playerCollisions to spot new hits.
	/// </summary>
	public int lastPlayerCollisionCount = 0;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
		bool foundOne = false;
		didCollide = true;
        // collider used to be on the top-level gameObject
		Transform t = coll.collider.transform;

        // Checks the hit object and its children before walking up the parents, so a Player
        // anywhere on that branch counts.
        if (t.GetComponentInChildren<Player>())
        {
            foundOne = true;
        }
        else
        {
            // Stops at the first ancestor carrying a Player.
            while (t.parent)
            {
                t = t.parent;
                if (t.GetComponent<Player>())
                {
                    foundOne = true;
                    break;
                }
            }
        }

		if (foundOne) {
			playerCollisions++;
		}
    }

}
