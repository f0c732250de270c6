/*
 * Moves one guest's 2D body and holds its party state. update turns intended velocity plus a
 * ping-pong wobble into a force each frame. After a wing bump, or while knocked out, a temporary
 * override velocity is used instead, and the wings are flapped. reset returns the guest to its
 * start position and clears looks, drink, opinions and observations. randomizeProperties then
 * dresses the guest and may make it drunk, and generateOpinions draws two likes and one dislike.
 * The liked, disliked and observed lists are rewritten by the impression scoring, which also
 * consumes wing hit counts through hasNewWingCollisionsWithPlayer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Partygoer : MonoBehaviour
{

    /// <summary>
    /// Scales every movement force; the bump and knockout impulses use ten and two times this
    /// value.
    /// </summary>
    private const float VELOCITY_FORCE = 120f;

    /// <summary>
    /// Set through setIntendedVector as the input direction times maxSpeed; its x also chooses the
    /// facing.
    /// </summary>
    public Vector3 intendedVelocity = Vector3.zero;
    public float maxSpeed;

    /// <summary>
    /// Wobble works per axis. A cycle position runs between 0 and 1 at velocityWobbleCycleRate per
    /// second, reversing at each end. It maps to an offset from -amount to +amount, multiplied by
    /// velocityWobbleScale (3 while drunk, 1 when sober).
    /// </summary>
    public Vector3 velocityWobbleAmount;
    public Vector3 velocityWobbleScale = new Vector3(1, 1, 0);
    public Vector3 velocityWobbleCycleRate;
    private Vector3 velocityWobbleNow;
    private Vector3 velocityWobbleCyclePosition;
    private Vector3 velocityWobbleDirection = new Vector3(1, 1, 0);

    /// <summary>
    /// While set, update drives the body with overrideVelocityAmount instead of intent plus wobble,
    /// until overrideDuration seconds have run down.
    /// </summary>
    private bool applyOverrideVelocity;
    private Vector3 overrideVelocityAmount;
    private float overrideDuration;

    public int drinkCount = 0;

    public Wings wings;
    public Body body;

    public Generator drunkspinGenerator;
    public Generator moneyGenerator;

    public Vector3 startPos;

    public int fondnessForPlayer = 0;
    public int lastGoodCount;
    public int lastBadCount;

    public string name = "none";
    public List<string> personalProperties = new List<string>();
    public List<string> likedProperties = new List<string>();
    public List<string> dislikedProperties = new List<string>();
    public List<string> observedGood = new List<string>();
    public List<string> observedBad = new List<string>();

    public string hatType = "none";
    public GameObject redHat;
    public GameObject blueHat;
    public GameObject blackHat;

    public string tieType = "none";
    public GameObject redTie;
    public GameObject blueTie;
    public GameObject blackTie;

    public GameObject wingsHigh;
    public GameObject wingsLow;

    public string odorType = "none";
    public Generator smokeGenerator;
    public Generator cologneGenerator;
    public Generator perfumeGenerator;

    public string moneyType = "none";

    public bool knockedOut = false;
    public bool isImportantNPC;

    public float lastDrinkTime;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Guards the one-time caching, so reset can call init every time without overwriting startPos
    /// with a later position.
    /// </summary>
    private bool didInit;
    public void init()
    {
        if (!didInit)
        {
            wings = GetComponentInChildren<Wings>();
            body = GetComponentInChildren<Body>();
            startPos = transform.position;
            didInit = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void setIntendedVector(Vector3 intendedVector)
    {
        intendedVelocity = intendedVector * maxSpeed;
    }

    public void update(float duration)
    {
        // The flag is read first so the reaction below uses this frame's value. It is cleared only
        // when the reaction runs, so a hit taken while knocked out stays pending until the guest
        // is sobered up.
        bool wingsCollideThisFrame = wings.didCollide;

        if (applyOverrideVelocity)
        {
            // The countdown runs before a new bump sets the override, so a fresh 0.125 s override
            // starts counting on the next call.
            overrideDuration -= duration;
            if (overrideDuration <= 0)
            {
                applyOverrideVelocity = false;
            }
        }

        updateWobbleCycle(duration);

        if (!knockedOut)
        {
            if (wingsCollideThisFrame)
            {
                wings.didCollide = false;
                // react to my collision
                applyOverrideVelocity = true;
                // A bump gives a brief override: a quarter of the horizontal intent and a downward
                // drift at 10% of maxSpeed. For example, maxSpeed 5 moving right gives (1.25,
                // -0.5). It also adds a one-off downward force of 1200 and a 5° tilt signed by the
                // facing.
                overrideDuration = 0.125f;
                overrideVelocityAmount = new Vector3(intendedVelocity.x * 0.25f, -maxSpeed * 0.1f, 0);
                rigidbody2D.AddForce(new Vector3(0, -VELOCITY_FORCE * 10f, 0));
                transform.localRotation = Quaternion.Euler(0, 0, 5 * transform.localScale.x);
            }

            // Wing flap: a raised wing (above 0.7) drops to 0.35–0.7 and a lowered one rises to
            // 0.65–1.1, so the height mostly alternates each frame. A knocked-out guest keeps the
            // wing flat at 0.35.
            if (wingsHigh.transform.localScale.y <= 0.7f)
            {
                wingsHigh.transform.localScale = new Vector3(1f, 1.1f - Random.Range(0f, 0.45f), 1f);
            }
            else
            {
                wingsHigh.transform.localScale = new Vector3(1f, 0.7f - Random.Range(0f, 0.35f), 1f);
            }
        }
        else
        {
            wingsHigh.transform.localScale = new Vector3(1f, 0.35f, 1f);
        }

        Vector3 velocity;
        // Knocked-out guests keep using the override even after its timer has run out, since only
        // soberUp clears knockedOut.
        if (applyOverrideVelocity || knockedOut)
        {
            velocity = overrideVelocityAmount;
        }
        else
        {
            velocity = intendedVelocity + velocityWobbleNow;
            demonstrateIntention();
        }

        // Force grows with the frame duration. For example, intent (5, 0) with no wobble and a
        // duration of 0.02 gives a force of (12, 0).
        rigidbody2D.AddForce(velocity * VELOCITY_FORCE * duration);
    }

    private void demonstrateIntention()
    {
        Vector3 lastScale = transform.localScale;
        // Facing changes only when the horizontal intent is beyond 0.2 either way, so small or
        // zero intent keeps the last facing.
        if (intendedVelocity.x > 0.2)
        {
            transform.localScale = new Vector3(-1, lastScale.y, lastScale.z);
        }
        else if (intendedVelocity.x < -0.2)
        {
            transform.localScale = new Vector3(1, lastScale.y, lastScale.z);
        }

        // Tilt is up to 25° in proportion to vertical intent and is signed by facing: full upward
        // intent while scale x is -1 gives +25°.
        transform.localRotation = Quaternion.Euler(0, 0, (-25 * (intendedVelocity.y / maxSpeed)) * transform.localScale.x);
    }

    private void updateWobbleCycle(float duration)
    {
        // The step is signed by velocityWobbleDirection, and the direction flips whenever clamping
        // pulls a position back, giving a ping-pong. At 0.9 with a step of 0.2, the next value 1.1
        // clamps to 1 and x starts moving down.
        Vector3 rateDelta = (velocityWobbleCycleRate * duration);
        rateDelta.Scale(velocityWobbleDirection);
        Vector3 nextCyclePos = velocityWobbleCyclePosition + rateDelta;

        velocityWobbleCyclePosition.x = loopCycle(nextCyclePos.x);
        velocityWobbleCyclePosition.y = loopCycle(nextCyclePos.y);

        if (velocityWobbleCyclePosition.x < nextCyclePos.x)
        {
            velocityWobbleDirection.x = -1;
        }
        else if (velocityWobbleCyclePosition.x > nextCyclePos.x)
        {
            velocityWobbleDirection.x = 1;
        }

        if (velocityWobbleCyclePosition.y < nextCyclePos.y)
        {
            velocityWobbleDirection.y = -1;
        }
        else if (velocityWobbleCyclePosition.y > nextCyclePos.y)
        {
            velocityWobbleDirection.y = 1;
        }

        // Position 0 gives -amount, 0.5 gives 0 and 1 gives +amount, then the drunk or sober scale
        // multiplies the result; z is never set.
        velocityWobbleNow.x = Mathf.Lerp(-velocityWobbleAmount.x, velocityWobbleAmount.x, velocityWobbleCyclePosition.x) * velocityWobbleScale.x;
        velocityWobbleNow.y = Mathf.Lerp(-velocityWobbleAmount.y, velocityWobbleAmount.y, velocityWobbleCyclePosition.y) * velocityWobbleScale.y;
    }

    private float loopCycle(float cyclePos)
    {
        // Clamps rather than wraps: anything above 1 becomes exactly 1 and anything below 0
        // becomes 0 (1.3 minus 0.3 gives 1). The loop body therefore runs at most once.
        while (cyclePos > 1f || cyclePos < 0f)
        {
            if (cyclePos > 1f)
            {
                cyclePos -= (cyclePos - 1f);
            }
            else if (cyclePos < 0f)
            {
                cyclePos -= cyclePos;
            }
        }

        return cyclePos;
    }

    public int getNumPlayerCollisions()
    {
        // Total player hits on wings and body; reset zeroes both counters.
        return wings.playerCollisions + body.playerCollisions;
    }

    public void reset()
    {
        // init runs first so wings and body are cached before their counters are zeroed below.
        init();
        applyOverrideVelocity = false;
        drinkCount = 0;

        intendedVelocity = Vector3.zero;
        // With zero intent this keeps the facing and sets the tilt to 0°.
        demonstrateIntention();
        // A random phase and direction per axis keep guests from wobbling in step.
        velocityWobbleCyclePosition.x = Random.Range(0f, 1f);
        velocityWobbleCyclePosition.y = Random.Range(0f, 1f);
        if (Random.value > 0.5f)
        {
            velocityWobbleDirection.x = -1;
        }
        else
        {
            velocityWobbleDirection.x = 1;
        }
        if (Random.value > 0.5f)
        {
            velocityWobbleDirection.y = -1;
        }
        else
        {
            velocityWobbleDirection.y = 1;
        }

        likedProperties.Clear();
        dislikedProperties.Clear();
        observedGood.Clear();
        observedBad.Clear();

        removeHat();
        removeTie();
        removeOdor();
        loseMoney();
        // Also clears knockedOut and restores the sober wobble scale.
        soberUp();

        transform.position = startPos;
        wings.playerCollisions = 0;
        wings.lastPlayerCollisionCount = 0;
        body.playerCollisions = 0;

        fondnessForPlayer = 0;

        setImportance(false);
    }

    public void randomizeProperties()
    {
        // Each slot uses one Random.value. Above 0.6 gives none (about 40%), and each of the three
        // 0.2-wide bands below gives about 20%. A drink is taken above 0.65 (about 35%) and cash
        // is added above 0.75 (about 25%).
        float notSoRandom = Random.value;
        if (notSoRandom > 0.6f)
        {
            // no hat
            removeHat();
        }
        else if (notSoRandom > 0.4f)
        {
            // blue hat
            donHat("blue");
        }
        else if (notSoRandom > 0.2f)
        {
            // black hat
            donHat("black");
        }
        else
        {
            // red hat
            donHat("red");
        }

        notSoRandom = Random.value;
        if (notSoRandom > 0.6f)
        {
            // no tie
            removeTie();
        }
        else if (notSoRandom > 0.4f)
        {
            // blue tie
            donTie("blue");
        }
        else if (notSoRandom > 0.2f)
        {
            // black tie
            donTie("black");
        }
        else
        {
            // red tie
            donTie("red");
        }

        notSoRandom = Random.value;
        if (notSoRandom > 0.6f)
        {
            // no odor
            removeOdor();
        }
        else if (notSoRandom > 0.4f)
        {
            donOdor("cologne");
            // cologne
        }
        else if (notSoRandom > 0.2f)
        {
            // cigar
            donOdor("cigar");
        }
        else
        {
            // perfume
            donOdor("perfume");
        }

        notSoRandom = Random.value;
        if (notSoRandom > 0.65f)
        {
            // Run after reset, this is the first drink, so the guest becomes drunk rather than
            // knocked out.
            takeDrink();
        }

        notSoRandom = Random.value;
        if (notSoRandom > 0.75f)
        {
            donCash("bags");
        }
    }

    public void donHat(string hatTypeToDon)
    {
        // Removing first keeps at most one hat visible. An unrecognised type leaves all hats
        // hidden, though hatType still stores the given string.
        removeHat();

        switch (hatTypeToDon)
        {
            case "red":
                redHat.SetActive(true);
                break;
            case "blue":
                blueHat.SetActive(true);
                break;
            case "black":
                blackHat.SetActive(true);
                break;
        }

        hatType = hatTypeToDon;
    }

    public void removeHat()
    {
        blueHat.SetActive(false);
        redHat.SetActive(false);
        blackHat.SetActive(false);
        hatType = "none";
    }

    public void donTie(string tieTypeToDon)
    {
        // Same rule as donHat: at most one tie visible, and any string is stored.
        removeTie();

        switch (tieTypeToDon)
        {
            case "red":
                redTie.SetActive(true);
                break;
            case "blue":
                blueTie.SetActive(true);
                break;
            case "black":
                blackTie.SetActive(true);
                break;
        }

        tieType = tieTypeToDon;
    }

    public void removeTie()
    {
        blueTie.SetActive(false);
        redTie.SetActive(false);
        blackTie.SetActive(false);
        tieType = "none";
    }

    public void donOdor(string typeToDon)
    {
        removeOdor();

        switch (typeToDon)
        {
            case "perfume":
                perfumeGenerator.gameObject.SetActive(true);
                break;
            case "cologne":
                cologneGenerator.gameObject.SetActive(true);
                break;
            case "cigar":
            // cigar and cigarette share the smoke generator, while odorType keeps whichever word
            // was given.
            case "cigarette":
                smokeGenerator.gameObject.SetActive(true);
                break;
        }

        odorType = typeToDon;
    }

    public void removeOdor()
    {
        smokeGenerator.disableAll();
        smokeGenerator.gameObject.SetActive(false);
        cologneGenerator.disableAll();
        cologneGenerator.gameObject.SetActive(false);
        perfumeGenerator.disableAll();
        perfumeGenerator.gameObject.SetActive(false);

        odorType = "none";
    }

    public void takeDrink()
    {
        drinkCount++;
        lastDrinkTime = Time.time;
        // The first drink makes the guest drunk, tripling the wobble and showing the spin effect;
        // any later drink knocks it out.
        if (drinkCount > 1)
        {
            knockOut();
        }
        else
        {
            velocityWobbleScale = new Vector3(3, 3, 0);
            drunkspinGenerator.gameObject.SetActive(true);
        }
    }

    public void soberUp()
    {
        drunkspinGenerator.disableAll();
        drunkspinGenerator.gameObject.SetActive(false);
        // Restores the sober wobble scale, matching the field's default.
        velocityWobbleScale = new Vector3(1, 1, 0);
        drinkCount = 0;
        knockedOut = false;
    }

    public void donCash(string typeToDon)
    {
        // Only "bags" shows the money effect; any other string is stored in moneyType with nothing
        // shown.
        loseMoney();

        switch (typeToDon)
        {
            case "bags":
                moneyGenerator.gameObject.SetActive(true);
                break;
        }

        moneyType = typeToDon;
    }

    public void loseMoney()
    {
        moneyGenerator.disableAll();
        moneyGenerator.gameObject.SetActive(false);
        moneyType = "none";
    }

    public void knockOut()
    {
        knockedOut = true;
        applyOverrideVelocity = true;
        // Sixty seconds of override with a slow downward drift, plus a one-off downward force of
        // 240 and an upside-down rotation. update keeps using the override while knockedOut stays
        // true.
        overrideDuration = 60;
        overrideVelocityAmount = new Vector3(0, -maxSpeed * 0.1f, 0);
        rigidbody2D.AddForce(new Vector3(0, -VELOCITY_FORCE * 2f, 0));
        transform.localRotation = Quaternion.Euler(0, 0, 180);
    }

    public void generateOpinions()
    {
        // generate likes
        int numLikes = 2; 
        // The redraw loops stop only once a new opinion comes up. The positive pool therefore
        // needs at least two distinct entries, and the negative pool at least one that is neither
        // liked nor already disliked.
        int numDislikes = 1;

        while (numLikes > 0)
        {
            string opinion = Opinionator.getRandomPositiveOpinion();

            // A like is drawn again until it is not yet a like.
            while (Opinionator.opinionHasExactMatchInList(opinion, likedProperties))
            {
                opinion = Opinionator.getRandomPositiveOpinion();
            }
            
            likedProperties.Add(opinion);
            numLikes--;
        }
        
        while (numDislikes > 0)
        {
            string opinion = Opinionator.getRandomNegativeOpinion();

            while (Opinionator.opinionHasExactMatchInList(opinion, likedProperties) || Opinionator.opinionHasExactMatchInList(opinion, dislikedProperties))
            {
                opinion = Opinionator.getRandomNegativeOpinion();
            }

            dislikedProperties.Add(opinion);
            numDislikes--;
        }
    }

    public void generateName()
    {
    }

    public void setImportance(bool isImportant)
    {
        SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
        if (isImportant)
        {
            // Important guests are drawn fully opaque, while others get 0.6 alpha.
            sr.color = new Color(255, 255, 255, 1);
        }
        else
        {
            // A fixed 90% grey, however often it is called.
            sr.color = new Color(0.9f, 0.9f, 0.9f, 0.6f);
        }
        isImportantNPC = isImportant;
    }

    public bool hasNewWingCollisionsWithPlayer()
    {
        // Compares against the count seen at the last call and advances it, so each rise is
        // reported once. With 3 hits and 2 seen it returns true and stores 3; the next call
        // returns false until a fourth hit.
        if (wings.playerCollisions > wings.lastPlayerCollisionCount)
        {
            wings.lastPlayerCollisionCount = wings.playerCollisions;
            return true;
        }
        return false;
    }
}
