/*
 * Runs one timed party round. prepareLevel puts the player at the first level's spawn, collects
 * the level's guests, rerolls their looks and opinions and marks up to four as important. enter
 * then restarts the clock and the camera. The caller drives update each frame, which checks the
 * three end conditions, steps the player's body and the collected guests, scores impressions and
 * keeps the camera on the player. Each scored impression moves the guest's fondness and the
 * player's net opinion by one and spawns an effect at the guest. exit records why the round ended
 * in finished and causeOfEnd and turns the camera off.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartyMode : MonoBehaviour
{
    /// <summary>
    /// Guests found under currentLevel by collectPartygoers. It stays null until then, and update
    /// skips stepping and scoring while it is null.
    /// </summary>
    private Partygoer[] partygoers;

    public Player player;

    public Level[] levels;
    public Level currentLevel;

    public TextMesh countdownText;

    public Generator goodImpressionGenerator;
    public Generator badImpressionGenerator;

    public List<Partygoer> importantNPCs = new List<Partygoer>();

    public int generalSentiment;
    /// <summary>
    /// Set by exit; neither enter nor prepareLevel clears it, so the caller reads it together with
    /// causeOfEnd.
    /// </summary>
    public bool finished;
    public float startTime;
    /// <summary>
    /// Seconds of party time. With the default 60, the first update that takes timeAtParty past 60
    /// ends the round with cause "time".
    /// </summary>
    public float partyDuration = 60f;
    public float timeAtParty = 0;
    public string causeOfEnd = string.Empty;
    public Camera partyCam;

    /// <summary>
    /// Pool of random guest names. prepareLevel indexes it directly, so it must hold at least one
    /// entry.
    /// </summary>
    public string[] nameList;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// timeAtParty advances by the duration. Movement is stepped with Time.deltaTime.
    /// </summary>
    public void update(float duration)
    {
        // The three end checks below are exclusive and run in priority order: passing out wins
        // over running out of time, which wins over reaching the level exit.
        timeAtParty += duration;
        // when do we exit PartyMode?
        if (player.isUnconscious())
        {
            // exit() is not a return, so the partygoers are still stepped this frame. A level-exit
            // flag set in the same frame is cleared when the next party is entered.
            exit("drink");
        }
        else if (timeAtParty > partyDuration)
        {
            exit("time");
        }
        else if (currentLevel.exit.wasReached)
        {
            // The flag is consumed before exiting, so a single arrival at the exit triggers this
            // branch only once.
            currentLevel.exit.wasReached = false;
            exit("left");
        }

        if (partygoers != null)
        {
            // The player's body is given its force first, then every guest, and impressions are
            // scored only after all of them have been stepped this frame.
            player.myself.update(Time.deltaTime);
            foreach (Partygoer p in partygoers)
            {
                p.update(Time.deltaTime);
            }

            updateImpressions();
        }

        if (partyCam)
        {
            // The camera follows the player in x and y but keeps its own z, so its distance from
            // the 2D scene never changes.
            Vector3 oldPos = partyCam.transform.position;
            Vector3 newPos = player.myself.transform.position;
            partyCam.transform.position = new Vector3(newPos.x, newPos.y, oldPos.z);
        }
    }

    public void exit(string cause)
    {
        Debug.Log("party ended: " + cause);
        finished = true;
        causeOfEnd = cause;
        // Unlike update, this dereferences partyCam without a check, so a camera must be assigned.
        partyCam.enabled = false;
    }

    public void enter()
    {
        partyCam.enabled = true;
        timeAtParty = 0;
        // Clears a stale exit flag, so an arrival recorded while no round ran cannot end the new
        // round at once.
        currentLevel.exit.wasReached = false;

        if (partygoers != null)
        {
            foreach (Partygoer p in partygoers)
            {
                // Re-applies each guest's colour from its current flag.
                p.setImportance(p.isImportantNPC);
            }
        }
    }

    void OnEnable()
    {
    }

    public void collectPartygoers()
    {
        // Replaces the array on each call with guests from the whole currentLevel hierarchy, so
        // currentLevel must be set first.
        this.partygoers = currentLevel.GetComponentsInChildren<Partygoer>();
    }

    public void prepareLevel()
    {
        // Always the first level, so levels needs at least one entry.
        currentLevel = levels[0];

        player.myself.transform.position = currentLevel.playerSpawn.transform.position;
        player.myself.transform.localScale = currentLevel.playerSpawn.transform.localScale;

        collectPartygoers();
        // Order matters: reset clears opinions, observations and accessories and drops importance,
        // so randomizeProperties and generateOpinions must follow it. init caches the wings and
        // body that reset zeroes.
        foreach (Partygoer p in partygoers)
        {
            p.init();
            p.reset();
            p.randomizeProperties();
            p.generateOpinions();
            p.name = nameList[Random.Range(0, nameList.Length)];
        }

        importantNPCs.Clear();
        if (partygoers.Length > 0)
        {
            // Picks up to four distinct guests. A pick that hits an already chosen guest is
            // redrawn at most ten times, and if the last draw is still a duplicate the pick is
            // skipped. Fewer than four may therefore end up important, for example when there are
            // only four guests and later picks keep colliding.
            int numImportant = Mathf.Min(4, partygoers.Length);
            for (int i = 0; i < numImportant; i++)
            {
                Partygoer whoDis = partygoers[Random.Range(0, partygoers.Length)];

                for (int safety = 0; importantNPCs.Contains(whoDis) && safety < 10; safety++)
                {
                    whoDis = partygoers[Random.Range(0, partygoers.Length)];
                }

                if (!importantNPCs.Contains(whoDis))
                {
                    importantNPCs.Add(whoDis);
                    whoDis.setImportance(true);
                }
            }
        }

        // The level is shown only after its guests are set up.
        currentLevel.gameObject.SetActive(true);
    }

    public void updateImpressions()
    {
        // Guests within the default 8-unit radius of the player are the candidates for the opinion
        // checks below. Wing bumps, by contrast, are checked on every guest regardless of
        // distance.
        Partygoer[] nearbys = getPartygoersNear(player.myself.transform.position);
        foreach (Partygoer npc in partygoers)
        {
            // hasNewWingCollisionsWithPlayer consumes the new hits, so each new bump costs one bad
            // impression only once.
            if (npc.isImportantNPC && npc.hasNewWingCollisionsWithPlayer())
            {
                makeBadImpression(player.myself, npc);
            }
        }

        foreach (Partygoer npc in nearbys)
        {
            if (npc.isImportantNPC)
            {
                // look for matches within the intended test list
                List<string> goodSubTestList = npc.likedProperties;
                // goodSubTestList is the guest's own likedProperties list, not a copy, so removals
                // here change the guest. Each like the player currently shows scores one good
                // impression and moves from liked to observedGood, so it cannot score again.
                List<int> indexesToClear = new List<int>();

                int index = 0;
                foreach (string testCondition in goodSubTestList)
                {
                    if (Opinionator.findMatchingQuality(testCondition, player.myself, npc))
                    {
                        indexesToClear.Add(index);
                        npc.observedGood.Add(testCondition);
                    }
                    index++;
                }
                // Indexes are removed from highest to lowest so that earlier ones stay valid. Hits
                // at 0 and 2 remove 2, then 0; removing 0 first would shift the item at 2 down to
                // 1.
                indexesToClear.Reverse();
                foreach (int removeindex in indexesToClear)
                {
                    makeGoodImpression(player.myself, npc);
                    goodSubTestList.RemoveAt(removeindex);
                }

                // look for matches within the intended test list
                List<string> badSubTestList = npc.dislikedProperties;
                // Dislikes mirror the likes: each one the player shows scores a bad impression and
                // moves to observedBad.
                indexesToClear.Clear();

                index = 0;
                foreach (string testCondition in badSubTestList)
                {
                    if (Opinionator.findMatchingQuality(testCondition, player.myself, npc))
                    {
                        indexesToClear.Add(index);
                        npc.observedBad.Add(testCondition);
                    }
                    index++;
                }
                indexesToClear.Reverse();
                foreach (int removeindex in indexesToClear)
                {
                    makeBadImpression(player.myself, npc);
                    badSubTestList.RemoveAt(removeindex);
                }

                // look for false accusations within observed good list
                List<string> observedGoods = npc.observedGood;
                // Only the two drinking observations can be withdrawn. If the player no longer
                // matches one, it goes back to likedProperties and costs a bad impression, so it
                // can be earned again later.
                indexesToClear.Clear();

                index = 0;
                foreach (string testCondition in observedGoods)
                {
                    if (testCondition == "alcohol:drinks-above:0:drunks" || testCondition == "alcohol:drinks-below:1:teatotallers")
                    {
                        if (!Opinionator.findMatchingQuality(testCondition, player.myself, npc))
                        {
                            indexesToClear.Add(index);
                            npc.likedProperties.Add(testCondition);
                        }
                    }
                    index++;
                }
                indexesToClear.Reverse();
                foreach (int removeindex in indexesToClear)
                {
                    makeBadImpression(player.myself, npc);
                    observedGoods.RemoveAt(removeindex);
                }

                // look for false accusations within observed bad list
                List<string> observedBads = npc.observedBad;
                // In the same way, a drinks-below observation that no longer holds returns to
                // dislikedProperties and is refunded with a good impression.
                indexesToClear.Clear();

                index = 0;
                foreach (string testCondition in observedBads)
                {
                    if (testCondition == "alcohol:drinks-below:1:teatotallers")
                    {
                        if (!Opinionator.findMatchingQuality(testCondition, player.myself, npc))
                        {
                            indexesToClear.Add(index);
                            npc.dislikedProperties.Add(testCondition);
                        }
                    }
                    index++;
                }
                indexesToClear.Reverse();
                foreach (int removeindex in indexesToClear)
                {
                    makeGoodImpression(player.myself, npc);
                    observedBads.RemoveAt(removeindex);
                }
            }
        }

    }

    public void makeGoodImpression(Partygoer impressor, Partygoer impressed)
    {
        Debug.Log(impressed.name + " is impressed!");
        noteGoodImpression(impressed.transform.position);
        impressed.fondnessForPlayer++;
        player.netOpinion++;
    }

    public void makeBadImpression(Partygoer impressor, Partygoer impressed)
    {
        Debug.Log(impressed.name + " is NOT impressed!");
        noteBadImpression(impressed.transform.position);
        impressed.fondnessForPlayer--;
        player.netOpinion--;
    }

    public Partygoer[] getPartygoersNear(Vector3 position, float searchRadius = 8f)
    {
        List<Partygoer> hits = new List<Partygoer>();

        // Overlap is tested in 2D on x and y only; the z of the position is dropped.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(new Vector2(position.x, position.y), searchRadius);
        foreach (Collider2D col in colliders)
        {
            Partygoer p = getPartygoerAttachedToCollider(col);
            // One guest can be reached through several colliders, so hits are de-duplicated to
            // list each guest once.
            if (p && !hits.Contains(p))
            {
                hits.Add(p);
            }
        }

        return hits.ToArray();
    }

    public Partygoer getPartygoerAttachedToCollider(Collider2D coll)
    {
        Transform me = coll.transform;
        // A guest is looked for first on the collider's own object or below it, then on the
        // nearest ancestor. The result is null when none holds one.
        Partygoer p = me.gameObject.GetComponentInChildren<Partygoer>();

        if (p == null)
        {
            while (me.parent)
            {
                me = me.parent;
                p = me.gameObject.GetComponent<Partygoer>();
                if (p)
                {
                    break;
                }
            }
        }
        return p;
    }

    public void resetPartygoers()
    {
    }

    public void noteBadImpression(Vector3 position)
    {
        badImpressionGenerator.generateOnCenter(position);
    }

    public void noteGoodImpression(Vector3 position)
    {
        goodImpressionGenerator.generateOnCenter(position);
    }
}
