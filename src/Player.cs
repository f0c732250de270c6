/*
 * Feeds the input axes into the player's own Partygoer each frame and keeps a small inventory.
 * Item strings take the form category:name, where the category is hat, tie or gift. hasItem and
 * collectItem split on the colon and keep only the name, in the owned list for that category.
 * getRandomGift draws from the hatList, tieList and giftList pools, and randomizeInventory uses it
 * to collect up to four items.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{

    public Partygoer myself;

    /// <summary>
    /// Raised or lowered by one for each impression scored at the party.
    /// </summary>
    public int netOpinion;

    /// <summary>
    /// Pools of names to draw from; ties, hats and gifts below hold what is owned.
    /// </summary>
    public List<string> giftList = new List<string>();
    public List<string> tieList = new List<string>();
    public List<string> hatList = new List<string>();

    public List<string> ties = new List<string>();
    public List<string> hats = new List<string>();
    public List<string> gifts = new List<string>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 directionAxis = new Vector3(
            Input.GetAxis("Horizontal"),
            Input.GetAxis("Vertical"),
            0
            );

        // Caps the length at 1 so diagonals are not faster: (1, 1) has length about 1.41 and
        // becomes about (0.71, 0.71). Smaller analog input is kept as it is.
        if (directionAxis.magnitude > 1f)
        {
            directionAxis.Normalize();
        }
        myself.setIntendedVector(directionAxis);
    }

    public void resetBody()
    {
        myself.reset();
    }

    public void resetInventory()
    {
        ties.Clear();
        hats.Clear();
        gifts.Clear();
    }

    public void randomizeInventory()
    {
        Debug.Log("randomizing inventory");
        // Four draws. A draw that is already owned adds nothing, so the result can hold fewer than
        // four items.
        for (int i = 4; i > 0; i--)
        {
            string item = getRandomGift();
            // For a known category, the first collectItem makes hasItem true and ends the loop.
            // The cap of ten only matters for a category that collectItem ignores.
            for (int safety = 0; !hasItem(item) && safety < 10; safety++)
            {
                collectItem(item);
            }
        }
    }

    public bool hasItem(string item)
    {
        // Items must contain a colon, since the name part is read whenever the category matches.
        string[] stringParts = item.Split(':');
        if (stringParts[0] == "hat")
        {
            foreach (string i in hats)
            {
                if (i == stringParts[1])
                {
                    return true;
                }
            }
        }
        else if (stringParts[0] == "tie")
        {
            foreach (string t in ties)
            {
                if (t == stringParts[1])
                {
                    return true;
                }
            }
        }
        else if (stringParts[0] == "gift")
        {
            foreach (string g in gifts)
            {
                if (g == stringParts[1])
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void collectItem(string item)
    {
        if (!hasItem(item))
        {
            Debug.Log("collect item: " + item);
            string[] stringParts = item.Split(':');
            if (stringParts[0] == "hat")
            {
                hats.Add(stringParts[1]);
            }
            else if (stringParts[0] == "tie")
            {
                ties.Add(stringParts[1]);
            }
            else if (stringParts[0] == "gift")
            {
                gifts.Add(stringParts[1]);
            }
        }
    }

    public string getRandomGift()
    {
        float c = Random.value;
        // Roughly a third each for hat, tie and gift, but an empty hat or tie pool falls through
        // to the next case. For example, c = 0.8 with no hats yields a tie if any exist. giftList
        // must not be empty whenever this last case is reached.
        if (c > 0.667 && hatList.Count > 0)
        {
            int i = Random.Range(0, hatList.Count);
            return "hat:" + hatList[i];
        }
        else if (c > 0.333 && tieList.Count > 0)
        {
            int i = Random.Range(0, tieList.Count);
            return "tie:" + tieList[i];
        }
        else
        {
            int i = Random.Range(0, giftList.Count);
            return "gift:" + giftList[i];
        }
    }

    public bool isUnconscious()
    {
        // The party round ends with cause "drink" while this is true.
        return myself.knockedOut;
    }
}
