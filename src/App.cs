/*
 * Drives the game as a state machine over three modes: the first Update calls startApp, and each
 * later Update runs only the active mode's update and reads its finished flag to choose the next
 * mode. Both play modes share the timeInGame clock, and passing 60 in either one ends the run with
 * die("time").
 */
using UnityEngine;

public class App : MonoBehaviour {
	
	public Player player;
	public PrePartyMode prePartyMode;
	public PartyMode partyMode;
	public DeadMode deadMode;
	public TextMesh countdownText;
	
	private MonoBehaviour activeMode;
	
	private bool didStartApp;
	float timeInGame;
	
	// Use this for initialization
	void Start () {
		partyMode.gameObject.SetActive(true);
		prePartyMode.gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		countdownText.text = string.Format("{0:00}", 60.0f - timeInGame);
		countdownText.color = new Color(0.0f, 0.0f, 0.1f, Random.Range(0.5f, 1.0f));
		
		if (activeMode == null && !didStartApp) {
			startApp();
		} else if (activeMode == prePartyMode) {
			// The clock runs at a tenth of real time here, so 60 units take 600 seconds of
			// pre-party play but only 60 seconds of party play.
			timeInGame += Time.deltaTime * 0.1f;
			prePartyMode.update(Time.deltaTime);
			
			if (timeInGame > 60.0f) {
				die("time");
			} else if (prePartyMode.finished) {
				setActiveMode(partyMode);
			}
		} else if (activeMode == partyMode) {
			timeInGame += Time.deltaTime;
			partyMode.update(Time.deltaTime);

			if (timeInGame > 60.0f) {
				die("time");
			} else if (partyMode.finished) {
				if (partyMode.causeOfEnd == "drink") {
					die("drink");
				} else {
					setActiveMode(prePartyMode);
				}
			}
		} else if (activeMode == deadMode) {
			deadMode.update(Time.deltaTime);
			
			if (deadMode.finished) {
				timeInGame = 0.0f;
				setActiveMode(prePartyMode);
			}
		}
	}
	
	public void die(string cause) {
		// The score text is read before netOpinion is zeroed below; swapping these lines would
		// always show 0.
		deadMode.gotchaText.text =  cause.ToUpper() + " has done you in";
		deadMode.scoreValueText.text = player.netOpinion.ToString();
		setActiveMode(deadMode);
		player.netOpinion = 0;
	}
	
	public void startApp() {
		player.randomizeInventory();
		if (activeMode == false) {
			setActiveMode(prePartyMode);
		} else {
			setActiveMode(activeMode);
		}
		didStartApp = true;
	}

	public void setActiveMode(MonoBehaviour mode) {
		Debug.Log(mode);
		mode.gameObject.SetActive(true);
		
		if (mode == prePartyMode) {
			player.resetBody();
			player.myself.setImportance(true);
			partyMode.prepareLevel();
			prePartyMode.displayImportantPeople(partyMode.importantNPCs);
			prePartyMode.enterMode();
		} else if (mode == partyMode) {
			partyMode.enter();
		} else if (mode == deadMode) {
			deadMode.modeCamera.enabled = true;
		}
		// Clearing every finished flag after the switch stops the next Update from acting again on
		// the flag that caused this switch.
		prePartyMode.finished = false;
		partyMode.finished = false;
		deadMode.finished = false;
		if (activeMode) {
		}
		activeMode = mode;
	}

}
