/*
 * Runs a timed dressing screen in which the player clicks buttons to pick one tie, one hat and one
 * gift, while ID cards describe some of the NPCs. Each pick goes through selectButton, which moves
 * that group's marker and, when a player is set, applies the item to player.myself. The caller
 * drives the screen through update(duration) rather than Unity's Update. Once the accumulated time
 * reaches timeLimit, or a "go" button is selected, exitMode sets finished and turns the camera
 * off. enterMode resets the timer and puts every group back on its "no" button.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrePartyMode : MonoBehaviour
{
	
	/// <summary>
	/// Each group keeps its buttons and its current pick; selectButton clears the old pick's
	/// isSelected, so at most one button per group stays marked.
	/// </summary>
	public Button[] tieButtons;
	private Button selectedTieButton;
	public Button[] hatButtons;
	private Button selectedHatButton;
	public Button[] giftButtons;
	private Button selectedGiftButton;
	public Button noTieButton;
	public Button noHatButton;
	public Button noGiftButton;

	public GameObject tieSelectionMarker;
	public GameObject hatSelectionMarker;
	public GameObject giftSelectionMarker;

	/// <summary>
	/// Seconds, compared with the sum of durations passed to update; with 60 and 0.5-second steps,
	/// the 120th call exits.
	/// </summary>
	public float timeLimit = 60;
	float timeOnScreen = 0;

	public IDCard[] idCards;

	public Camera modeCamera;

	public Player player;

	public bool finished = false;
	public TextMesh countdownText;

	// Use this for initialization
	void Start ()
	{
		modeCamera.enabled = true;
	}

	void OnEnable(){
		timeOnScreen = 0;
	}

	/// <summary>
	/// Cards are filled in list order; NPCs beyond the number of cards are not shown, and cards
	/// beyond the number of NPCs are left untouched.
	/// </summary>
	public void displayImportantPeople (List<Partygoer> npcs)
	{
		Debug.Log ("display important people!");
		int i = 0;

		// show at most as many NPCs as there are ID cards
		i = 0;
		for (; i < npcs.Count && i < idCards.Length; i++) {
			Partygoer person = npcs [i];

			// attempt to note what they are wearing
			List<string> options = new List<string> ();

			// generic stuff (they always have one of these)
			string name = person.name;
			// Property strings are colon-separated and the fourth field is the shown text, so
			// "a:b:c:warm" gives "warm"; each person needs at least one liked property.
			string okay, like = person.likedProperties [0].Split (':') [3];

			// unusual stuff (they may have none of these)
			string dislike = string.Empty;
			string extraLike = string.Empty;

			if (person.hatType == "none") {
				// invalid
			} else {
				options.Add (string.Format ("is wearing a {0} hat", person.hatType));
			}

			if (person.tieType == "none") {
				// invalid
			} else {
				options.Add (string.Format ("is wearing a {0} tie", person.tieType));
			}

			if (person.odorType == "none") {
				// invalid
			} else {
				options.Add (string.Format ("reeks of {0}", person.odorType));
			}

			if (person.moneyType == "bags") {
				options.Add ("is flaunting cash");
			}

			if (person.drinkCount > 0) {
				options.Add ("is already smashed");
			}

			// One observed trait is picked at random, so repeated calls can write different text
			// to the same card.
			if (options.Count > 0) {
				okay = options [Random.Range(0,options.Count)];
			} else {
				okay = "is not wearing a tie";
			}

			// A missing second like or first dislike stays empty and leaves a blank "likes:" or
			// "dislikes:" line.
			if (person.likedProperties.Count > 1) {
				extraLike = person.likedProperties [1].Split (':') [3];
			}

			if (person.dislikedProperties.Count > 0) {
				dislike = person.dislikedProperties [0].Split (':') [3];
			}

			idCards [i].setText (string.Format ("{0}\n{1}.\nlikes: {2}\nlikes: {3}\ndislikes: {4}", name, okay, like, extraLike, dislike));
		}
	}

	public void matchPlayerInventory ()
	{
		disableAllButtons ();
	}

	public void reset ()
	{
		disableAllButtons ();
		matchPlayerInventory ();
	}

	/// <summary>
	/// Makes each "no" button available and selects it, which moves the markers and, with a player,
	/// dons that button's id.
	/// </summary>
	public void disableAllButtons ()
	{
		noTieButton.setAvailable (true);
		selectButton (noTieButton);

		noHatButton.setAvailable (true);
		selectButton (noHatButton);

		noGiftButton.setAvailable (true);
		selectButton (noGiftButton);
	}

	/// <summary>
	/// Every button in the group with a matching id is changed; foundOne only records whether any
	/// matched, for the log.
	/// </summary>
	public void setButton (string group, string id, bool makeActive)
	{
		Button[] buttonsToSearch;
		bool foundOne = false;
		if (group == "hat") {
			buttonsToSearch = hatButtons;
		} else if (group == "tie") {
			buttonsToSearch = tieButtons;
		} else if (group == "gifts") {
			buttonsToSearch = giftButtons;
		} else {
			Debug.Log ("arg");
			buttonsToSearch = null;
		}

		// search through the list we want and make any that match available
		foreach (Button thisButton in buttonsToSearch) {
			if (thisButton.id == id) {
				thisButton.setAvailable (makeActive);
				foundOne = true;
			}
		}
		Debug.Log (string.Format ("enable button {0}: {1} ({2}) -- {3}!", group, id, makeActive, foundOne));
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Driven by the caller with a duration, not by Unity's Update; timeOnScreen advances by it.
	/// </summary>
	public void update (float duration)
	{
		if (countdownText && !this.finished) {
		}
		// The timer advances before the check, so the call that crosses timeLimit ignores clicks
		// and exits, and each later call exits again.
		timeOnScreen += duration;
		if (timeOnScreen < timeLimit) {
			// process input
			if (Input.GetMouseButtonDown (0)) {
				Button button = getButtonUnderScreenCoord (Input.mousePosition);
				// Clicks on unavailable or already selected buttons do nothing.
				if (button && button.isAvailable () && !button.isSelected) {
					selectButton (button);
				}
			}
		} else {
			// time's up, end mode
			exitMode ();
		}
	}

	public Button getButtonUnderScreenCoord (Vector3 coord)
	{
		Ray ray = modeCamera.ScreenPointToRay (coord);
		// RaycastAll returns hits in no guaranteed order, so where buttons overlap, any of them
		// may be returned.
		RaycastHit[] hitInfoArray = Physics.RaycastAll (ray);
		Button buttonClicked;
		foreach (RaycastHit hitInfo in hitInfoArray) {
			buttonClicked = hitInfo.collider.gameObject.GetComponent<Button> ();
			if (buttonClicked != null) {
				Debug.Log ("clicked a button!");
				return buttonClicked;
			}
		}
		return null;
	}

	// selectButton: apply the effect of a button being selected
	public void selectButton (Button button)
	{
		Vector3 tempVec = button.transform.position;
		if (button.group == "go") {
			exitMode ();
		} else if (button.group == "tie") {
			// make this the current tie
			if (selectedTieButton) {
				selectedTieButton.isSelected = false;
			}
			selectedTieButton = button;
			// With no player, a pick only changes the markers and flags.
			if (player) {
				player.myself.donTie (button.id);
			}
			tieSelectionMarker.transform.position = new Vector3 (tempVec.x, tempVec.y, tempVec.z);
			button.isSelected = true;
			
		} else if (button.group == "hat") {
			if (selectedHatButton) {
				selectedHatButton.isSelected = false;
			}
			if (player) {
				player.myself.donHat (button.id);
			}
			selectedHatButton = button;
			hatSelectionMarker.transform.position = new Vector3 (tempVec.x, tempVec.y, tempVec.z);
			button.isSelected = true;
		} else if (button.group == "gifts") {
			if (selectedGiftButton) {
				selectedGiftButton.isSelected = false;
			}
			if (player) {

				string id = button.id;
				// Only these five ids affect the player; any other gift id is only marked as
				// selected.
				if (id == "cologne") {
					player.myself.donOdor ("cologne");
				} else if (id == "perfume") {
					player.myself.donOdor ("perfume");
				} else if (id == "cigar") {
					player.myself.donOdor ("cigar");
				} else if (id == "money") {
					player.myself.donCash ("bags");
				} else if (id == "flask") {
					player.myself.takeDrink ();
				}
			}
			selectedGiftButton = button;
			giftSelectionMarker.transform.position = new Vector3 (tempVec.x, tempVec.y, tempVec.z);
			button.isSelected = true;
		} else {
			Debug.Log ("unrecognized button group: " + button.group);
		}
	}

	public void exitMode ()
	{
		finished = true;
		modeCamera.enabled = false;
		Debug.Log ("exit mode");
	}

	public void enterMode ()
	{
		modeCamera.enabled = true;
		timeOnScreen = 0;

		matchPlayerInventory ();
	}
}
