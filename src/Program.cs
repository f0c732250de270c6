/*
 * Builds the whole game scene in code and then runs it as a console loop. Each typed line becomes
 * a command that steps the engine's frames, sets the movement axes, clicks a point or prints what
 * the enabled cameras see. build wires every mode, level, guest and prefab together and returns
 * the App; the loop needs it only for the countdown text that look prints. Modes, prefabs and
 * cameras start inactive or disabled, so look prints nothing from a camera until something enables
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The start: builds the scene in code, as a Unity scene would, and runs its frames from typed
/// commands. Art is a blank SpriteRenderer.
/// </summary>
public static class Program {

	public static void Main() {
		App app = build();
		string line;
		while ((line = System.Console.ReadLine()) != null) {
			// Runs of spaces collapse, so "wait  2" still gives two words. n[0] stays 0 because
			// the command word is never parsed.
			string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			float[] n = new float[words.Length];
			// numbers is true only when there is at least one argument and every argument parses
			// as an invariant-culture float. So "wait 1,5" or "wait two" falls through to the
			// usage line.
			bool numbers = words.Length > 1;
			for (int i = 1; i < words.Length; i++) {
				numbers &= float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]);
			}
			if (words.Length == 2 && words[0] == "wait" && numbers) {
				// Sixty frames stand for one second. "wait 0.5" runs frames 0 to 29, and "wait
				// 0.01" still runs one frame because 0 < 0.6. A zero or negative time runs none.
				for (int frame = 0; frame < n[1] * 60; frame++) {
					Engine.Step();
				}
			} else if (words.Length == 3 && words[0] == "axis" && numbers) {
				// Both axes are set on every axis command, so to change one the other must be
				// given again.
				Engine.SetAxis("Horizontal", n[1]);
				Engine.SetAxis("Vertical", n[2]);
			} else if (words.Length == 3 && words[0] == "click" && numbers) {
				// One frame is stepped right after the click, so the frame that follows it runs
				// before the next command is read.
				Engine.Click(new Vector3(n[1], n[2], 0));
				Engine.Step();
			} else if (line.Trim() == "look") {
				look(app);
			} else {
				// An empty line also ends up here, since it gives zero words.
				System.Console.WriteLine("commands: wait S | axis H V | click X Y | look");
			}
		}
	}

	/// <summary>
	/// Prints the countdown, then each text, button, partygoer with the sprites on its body, and
	/// other sprite in an enabled camera's view.
	/// </summary>
	static void look(App app) {
		// The countdown is printed once, ahead of every camera pass, and is left out of the text
		// entries below.
		System.Console.WriteLine("countdown " + app.countdownText.text);
		// One pass per enabled camera. All cameras are built disabled, so only the countdown
		// prints until a mode enables its camera.
		foreach (Camera cam in Object.FindObjectsOfType<Camera>()) {
			if (!cam.enabled) {
				continue;
			}
			foreach (Component c in Object.FindObjectsOfType<Component>()) {
				// Screen positions come from this pass's camera. Only points inside the 800 by 600
				// rectangle checked below are printed.
				Vector3 p = cam.WorldToScreenPoint(c.transform.position);
				string what = null, after = "";
				// The checks run in this order, so a Partygoer is listed once under its own name
				// and its own SpriteRenderer is not listed again as a sprite.
				if (c is TextMesh && c != app.countdownText) {
					// Multi-line texts print on one line; an ID card, for example, begins with a
					// name and a newline.
					what = "text " + ((TextMesh)c).text.Replace("\n", " / ");
				} else if (c is Button) {
					what = "button " + ((Button)c).group + ":" + ((Button)c).id;
				} else if (c is Partygoer) {
					Partygoer guest = (Partygoer)c;
					what = (guest.GetComponent<Player>() ? "player " : "guest ") + guest.name;
					List<string> worn = new List<string>();
					foreach (SpriteRenderer sr in guest.GetComponentsInChildren<SpriteRenderer>()) {
						// The body's own renderer is skipped, so the list holds only the enabled
						// pieces on its children, by object name, such as "red hat".
						if (sr.enabled && sr.gameObject != guest.gameObject) {
							worn.Add(sr.name);
						}
					}
					// A line then reads like "player you at 400,300: blue hat, red tie", with "
					// important" before the colon for an important guest.
					after = (guest.isImportantNPC ? " important" : "") + (worn.Count > 0 ? ": " + string.Join(", ", worn) : "");
				} else if (c is SpriteRenderer && ((SpriteRenderer)c).enabled && !c.GetComponent<Button>() && !c.GetComponent<Partygoer>()
					&& !(c.transform.parent && c.transform.parent.GetComponent<Partygoer>())) {
					// Any other enabled sprite is listed only when it is not a button, not a
					// partygoer, and not a direct child of a partygoer. This covers the selection
					// markers and the spawn point.
					what = "sprite " + c.name;
				}
				if (what != null && p.x >= 0 && p.x <= 800 && p.y >= 0 && p.y <= 600) {
					// The 0 format rounds coordinates to whole pixels.
					System.Console.WriteLine("{0} at {1:0},{2:0}{3}", what, p.x, p.y, after);
				}
			}
		}
	}

	/// <summary>
	/// Makes the whole scene and joins its parts as their inspector fields expect; no frame runs.
	/// </summary>
	public static App build() {
		// The three scent effects and the swirl are inactive prefabs; only the copies that
		// generators make from them run.
		GameObject smoke = prefab("smoke"), cologne = prefab("cologne"), perfume = prefab("perfume");
		GameObject swirl = prefab("swirl");
		swirl.AddComponent<DrunkSwirl>();
		// The bill is built by hand rather than through prefab(). It is also inactive, but it
		// carries a solid 0.1 collider, a Rigidbody2D with drag 3, and FallingMoney in place of
		// BasicEffectAnim.
		GameObject money = new GameObject("money");
		money.SetActive(false);
		money.AddComponent<SpriteRenderer>();
		money.AddComponent<Rigidbody2D>().drag = 3;
		circle(money, 0.1f, false);
		FallingMoney bill = money.AddComponent<FallingMoney>();
		bill.velocityWobbleAmount = new Vector3(1, 1, 0);
		bill.velocityWobbleCycleRate = new Vector3(1, 1, 0);

		// The player's body is built at (0, -10), away from the level, with maxSpeed 30 against
		// the guests' 10. Its name is then set to "you".
		Partygoer body = partygoer("player", null, 0, -10, 30, smoke, cologne, perfume, swirl, money);
		body.name = "you";
		body.velocityWobbleAmount = new Vector3(2, 2, 0);
		// Player and its body share one GameObject, and myself points back at that Partygoer.
		Player player = body.gameObject.AddComponent<Player>();
		player.myself = body;
		player.hatList.AddRange(new[] { "red", "blue", "black" });
		player.tieList.AddRange(new[] { "red", "blue", "black" });
		player.giftList.AddRange(new[] { "cologne", "perfume", "cigar", "money", "flask" });

		GameObject levelObject = new GameObject("Level");
		Level level = levelObject.AddComponent<Level>();
		// Level sits at the origin, so the spawn point is at (0, 0) and the exit trigger, radius
		// 0.8, is at (6, 0). Walking right from the spawn reaches the exit.
		level.playerSpawn = sprite("spawn", levelObject.transform, 0, 0).AddComponent<SpawnPoint>();
		GameObject exit = node("exit", levelObject.transform, 6, 0);
		circle(exit, 0.8f, true);
		level.exit = exit.AddComponent<Exit>();
		// Read as x, y pairs, two at a time: six guests at (-2, 2.6), (2, 2.6), (-2, -2.6), (2,
		// -2.6), (-5, 2.6) and (5, -2.6), all away from the y = 0 line that joins the spawn, the
		// drinks and the exit.
		float[] spots = { -2, 2.6f, 2, 2.6f, -2, -2.6f, 2, -2.6f, -5, 2.6f, 5, -2.6f };
		for (int i = 0; i < spots.Length; i += 2) {
			partygoer("guest", levelObject.transform, spots[i], spots[i + 1], 10, smoke, cologne, perfume, swirl, money);
		}
		for (int i = 0; i < 2; i++) {
			// Two drinks at (-3.5, 0.5) and (-5.5, 0.5), left of the spawn, each a 0.4 trigger.
			GameObject drink = node("drink", levelObject.transform, -3.5f - 2 * i, 0.5f);
			circle(drink, 0.4f, true);
			drink.AddComponent<ParticleSystem>();
			drink.AddComponent<Drinkable>();
		}

		GameObject partyObject = new GameObject("PartyMode");
		// PartyMode is built inactive, so none of its behaviours runs until it is switched on. Its
		// impression generators are still marked active themselves, because they have no target.
		partyObject.SetActive(false);
		PartyMode partyMode = partyObject.AddComponent<PartyMode>();
		partyMode.player = player;
		partyMode.levels = new[] { level };
		partyMode.goodImpressionGenerator = generator("good impressions", partyObject.transform, prefab("good impressions"), null);
		partyMode.badImpressionGenerator = generator("bad impressions", partyObject.transform, prefab("bad impressions"), null);
		partyMode.partyCam = camera("party camera", 0, 0);
		partyMode.nameList = new[] { "Ann", "Bob", "Cleo", "Dev", "Eve", "Finn", "Gus", "Hana", "Ida", "Jo" };

		// Each screen gets its own height, planning at y 20 and the dead screen at y 40, each with
		// a camera placed over it, clear of the level near y 0.
		GameObject planning = node("PrePartyMode", null, 0, 20);
		planning.SetActive(false);
		PrePartyMode prePartyMode = planning.AddComponent<PrePartyMode>();
		prePartyMode.player = player;
		prePartyMode.modeCamera = camera("planning camera", 0, 20);
		// row returns buttons in argument order, so the slice takes the coloured buttons and the
		// last one is the none button. With the parent at y 20, the tie row lands at world y 22,
		// from x -3 to 0.
		Button[] ties = row(planning.transform, "tie", 2, "red", "blue", "black", "none");
		prePartyMode.tieButtons = ties[..3];
		prePartyMode.noTieButton = ties[3];
		Button[] hats = row(planning.transform, "hat", 1, "red", "blue", "black", "none");
		prePartyMode.hatButtons = hats[..3];
		prePartyMode.noHatButton = hats[3];
		// Six gift buttons span local x -3 to 2; giftButtons takes the five named gifts.
		Button[] gifts = row(planning.transform, "gifts", 0, "cologne", "perfume", "cigar", "money", "flask", "none");
		prePartyMode.giftButtons = gifts[..5];
		prePartyMode.noGiftButton = gifts[5];
		button(planning.transform, "go", "go", 3, -2.5f);
		// Markers start at the planning origin; the tests expect each to sit on the button last
		// chosen.
		prePartyMode.tieSelectionMarker = sprite("tie marker", planning.transform, 0, 0);
		prePartyMode.hatSelectionMarker = sprite("hat marker", planning.transform, 0, 0);
		prePartyMode.giftSelectionMarker = sprite("gift marker", planning.transform, 0, 0);
		// Four ID cards at x -3, -1, 1 and 3, each IDCard pointed at the TextMesh on its own
		// object.
		prePartyMode.idCards = new IDCard[4];
		for (int i = 0; i < 4; i++) {
			prePartyMode.idCards[i] = text("id card", planning.transform, -3 + 2 * i, -1.2f).gameObject.AddComponent<IDCard>();
			prePartyMode.idCards[i].textArea = prePartyMode.idCards[i].GetComponent<TextMesh>();
		}

		GameObject dead = node("DeadMode", null, 0, 40);
		dead.SetActive(false);
		DeadMode deadMode = dead.AddComponent<DeadMode>();
		deadMode.modeCamera = camera("dead camera", 0, 40);
		deadMode.exitButton = button(dead.transform, "dead", "exit", 0, -1.5f);
		deadMode.gotchaText = text("gotcha", dead.transform, 0, 1);
		deadMode.scoreValueText = text("score", dead.transform, 0, 0);

		// App is made last, after every mode and the player it refers to exist. Its countdown text
		// lives on its own object.
		App app = new GameObject("App").AddComponent<App>();
		app.player = player;
		app.prePartyMode = prePartyMode;
		app.partyMode = partyMode;
		app.deadMode = deadMode;
		app.countdownText = app.gameObject.AddComponent<TextMesh>();
		return app;
	}

	static GameObject node(string name, Transform parent, float x, float y) {
		GameObject go = new GameObject(name);
		// The parent is set before localPosition because the parent setter keeps the world
		// position. Under PrePartyMode at y 20, local (-3, 2) gives world (-3, 22), while the
		// other order would leave the button at world (-3, 2).
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject sprite(string name, Transform parent, float x, float y) {
		GameObject go = node(name, parent, x, y);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	static CircleCollider2D circle(GameObject go, float radius, bool trigger) {
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static TextMesh text(string name, Transform parent, float x, float y) {
		return node(name, parent, x, y).AddComponent<TextMesh>();
	}

	static Camera camera(string name, float x, float y) {
		Camera cam = node(name, null, x, y).AddComponent<Camera>();
		// Cameras start disabled, so look lists nothing through one until a mode enables it.
		cam.enabled = false;
		return cam;
	}

	static Button button(Transform parent, string group, string id, float x, float y) {
		GameObject go = sprite(group + " " + id, parent, x, y);
		// A 3D box 0.8 units square, reaching 0.4 from the button's centre on each axis.
		go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 1);
		Button b = go.AddComponent<Button>();
		b.group = group;
		b.id = id;
		return b;
	}

	static Button[] row(Transform parent, string group, float y, params string[] ids) {
		Button[] buttons = new Button[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			// Buttons sit one unit apart starting at local x -3, in the order of ids.
			buttons[i] = button(parent, group, ids[i], -3 + i, y);
		}
		return buttons;
	}

	/// <summary>
	/// Prefabs are inactive, so only their copies ever run.
	/// </summary>
	static GameObject prefab(string name) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BasicEffectAnim>();
		return go;
	}

	static Generator generator(string name, Transform parent, GameObject prefab, Transform target) {
		GameObject go = node(name, parent, 0, 0);
		Generator g = go.AddComponent<Generator>();
		g.prefabToGen = prefab;
		g.targetTransform = target;
		// loops and the generator's own active flag both follow from whether there is a target.
		// Body generators have one, so they loop and start off; the impression generators have
		// none, so they do not loop and stay active.
		g.loops = target;
		g.genDelayMin = 0.3f;
		g.genDelayMax = 0.6f;
		// Copies are offset within 0.5 of the centre on x and y unless a caller narrows the range,
		// as the money generator does.
		g.genOffsetMin = new Vector3(-0.5f, -0.5f, 0);
		g.genOffsetMax = new Vector3(0.5f, 0.5f, 0);
		go.SetActive(!target);
		return g;
	}

	/// <summary>
	/// A guest's body, or the player's: parts with colliders, outfit objects and effect generators
	/// that follow it and stay off until its own code turns them on.
	/// </summary>
	static Partygoer partygoer(string name, Transform parent, float x, float y, float maxSpeed, GameObject smoke, GameObject cologne, GameObject perfume, GameObject swirl, GameObject money) {
		GameObject go = sprite(name, parent, x, y);
		// With this mass and drag a body keeps maxSpeed / 10 units a second and a bump pushes it
		// about a unit.
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		rb.mass = 10;
		rb.drag = 2;
		Partygoer p = go.AddComponent<Partygoer>();
		p.maxSpeed = maxSpeed;
		p.velocityWobbleAmount = new Vector3(5, 5, 0);
		p.velocityWobbleCycleRate = new Vector3(0.3f, 0.4f, 0);
		// Head sits 0.5 above the body's centre, which the drink test relies on when it places the
		// body 0.5 below a drink.
		circle(node("Wings", go.transform, 0, 0.1f), 0.45f, false).gameObject.AddComponent<Wings>();
		circle(node("Body", go.transform, 0, 0), 0.4f, false).gameObject.AddComponent<Body>();
		circle(node("Head", go.transform, 0, 0.5f), 0.25f, false).gameObject.AddComponent<Head>();
		// Outfit pieces are plain sprites at fixed offsets, all three hats at y 0.8 and all three
		// ties at 0.1.
		p.redHat = sprite("red hat", go.transform, 0, 0.8f);
		p.blueHat = sprite("blue hat", go.transform, 0, 0.8f);
		p.blackHat = sprite("black hat", go.transform, 0, 0.8f);
		p.redTie = sprite("red tie", go.transform, 0, 0.1f);
		p.blueTie = sprite("blue tie", go.transform, 0, 0.1f);
		p.blackTie = sprite("black tie", go.transform, 0, 0.1f);
		p.wingsHigh = sprite("wings high", go.transform, 0, 0.2f);
		p.wingsLow = sprite("wings low", go.transform, 0, 0);
		p.drunkspinGenerator = generator("drunkspin", go.transform, swirl, go.transform);
		p.moneyGenerator = generator("money", go.transform, money, go.transform);
		// Bills appear 0.8 to 1.2 to the right and within 0.2 vertically, replacing the ±0.5 range
		// set by generator().
		p.moneyGenerator.genOffsetMin = new Vector3(0.8f, -0.2f, 0);
		p.moneyGenerator.genOffsetMax = new Vector3(1.2f, 0.2f, 0);
		p.smokeGenerator = generator("smoke", go.transform, smoke, go.transform);
		p.cologneGenerator = generator("cologne", go.transform, cologne, go.transform);
		p.perfumeGenerator = generator("perfume", go.transform, perfume, go.transform);
		return p;
	}
}
