/*
 * Runs the game's main jobs end to end, one test each. Every test builds a fresh Scene and drives
 * it with planning-button clicks, the movement axes, direct calls and waited game time. It then
 * checks the mode cameras, the body, the guests' opinions and the countdown. quiet removes random
 * opinions so scores move only by what a test sets, and stepUntil runs frames until a condition
 * holds.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, driven through the scene that the start builds.
/// </summary>
public class JobTests {
	static void quiet(Scene s) {
		foreach (Partygoer g in s.guests) {
			// With every guest's opinions gone, netOpinion and the end of a round depend only on
			// what the test adds.
			g.likedProperties.Clear();
			g.dislikedProperties.Clear();
		}
	}

	static void stepUntil(System.Func<bool> done) {
		// The 20-second game-time cap ends the loop when the condition never comes true, so the
		// assertions after it fail instead of the test hanging.
		while (!done() && Time.time < 20) {
			Engine.Step();
		}
	}

	[Fact]
	public void theFirstFrameShowsThePlanningScreen() {
		Scene s = new Scene();
		// The starting inventory is random, so the test only checks that it is not empty and that
		// every item comes from the player's lists.
		Assert.NotEqual(0, s.player.hats.Count + s.player.ties.Count + s.player.gifts.Count);
		Assert.All(s.player.hats, h => Assert.Contains(h, s.player.hatList));
		Assert.All(s.player.ties, t => Assert.Contains(t, s.player.tieList));
		Assert.All(s.player.gifts, g => Assert.Contains(g, s.player.giftList));
		Assert.InRange(s.party.importantNPCs.Count, 1, 4);
		for (int i = 0; i < s.party.importantNPCs.Count; i++) {
			Partygoer g = s.party.importantNPCs[i];
			Assert.Contains(g, s.guests);
			Assert.Equal(2, g.likedProperties.Count);
			Assert.Single(g.dislikedProperties);
			Assert.StartsWith(g.name + "\n", s.pre.idCards[i].textArea.text);
		}
		Assert.True(s.pre.modeCamera.enabled);
		Assert.False(s.party.partyCam.enabled);
		// The body is built at (0, -10), so this shows that it was moved onto the spawn point
		// before the first frame was over.
		Assert.Equal(s.party.levels[0].playerSpawn.transform.position, s.body.transform.position);
		Assert.Equal(new[] { "none", "none", "none", "none" }, new[] { s.body.hatType, s.body.tieType, s.body.odorType, s.body.moneyType });
	}

	[Fact]
	public void clicksDressTheBodyAndGoStartsTheParty() {
		Scene s = new Scene();
		Button tie = s.click("tie", "red");
		Button hat = s.click("hat", "blue");
		Button gift = s.click("gifts", "perfume");
		Assert.Equal("red", s.body.tieType);
		Assert.True(s.body.redTie.activeSelf);
		Assert.Equal("blue", s.body.hatType);
		Assert.True(s.body.blueHat.activeSelf);
		Assert.Equal("perfume", s.body.odorType);
		Assert.True(s.body.perfumeGenerator.gameObject.activeSelf);
		Assert.Equal(tie.transform.position, s.pre.tieSelectionMarker.transform.position);
		Assert.Equal(hat.transform.position, s.pre.hatSelectionMarker.transform.position);
		Assert.Equal(gift.transform.position, s.pre.giftSelectionMarker.transform.position);
		s.click("gifts", "money");
		// Choosing the money gift sets moneyType to "bags".
		Assert.Equal("bags", s.body.moneyType);

		// A button switched off this way ignores clicks, so the hat stays blue.
		s.pre.setButton("hat", "red", false);
		s.click("hat", "red");
		Assert.Equal("blue", s.body.hatType);

		s.click("go", "go");
		Assert.True(s.party.partyCam.enabled);
		Assert.False(s.pre.modeCamera.enabled);
	}

	[Fact]
	public void oneClockRunsSlowInPlanningAndEndsThePartyByTime() {
		Scene s = new Scene();
		// Ten seconds of planning take only one off the displayed count.
		Assert.Equal("60", s.app.countdownText.text);
		s.wait(10);
		Assert.Equal("59", s.app.countdownText.text);
		// Planning ends by itself after its own minute, and each planning screen gets a whole one.
		s.wait(51);
		Assert.True(s.party.partyCam.enabled);
		// After planning's 61 seconds, the party's own minute runs out and ends the round by time.
		s.wait(60);
		Assert.Equal("TIME has done you in", s.app.deadMode.gotchaText.text);
		// The click goes through the dead screen's camera at the exit button's world position; one
		// more second then lets planning take over.
		s.click(s.app.deadMode.modeCamera, s.app.deadMode.exitButton.transform.position);
		s.wait(1);
		Assert.True(s.pre.modeCamera.enabled);
	}

	[Fact]
	public void theAxesSteerTheBodyAndTheCameraFollows() {
		Scene s = new Scene();
		s.click("go", "go");
		Vector3 start = s.body.transform.position;
		Engine.SetAxis("Horizontal", 1);
		s.wait(1);
		Vector3 now = s.body.transform.position;
		// One second at full axis moves the body more than a unit, and a localScale.x of -1 shows
		// that it faces right.
		Assert.True(now.x > start.x + 1);
		Assert.Equal(-1, s.body.transform.localScale.x);
		// The party camera follows the body exactly on x and y.
		Assert.Equal(now.x, s.party.partyCam.transform.position.x);
		Assert.Equal(now.y, s.party.partyCam.transform.position.y);
		Engine.SetAxis("Horizontal", 0);
		Engine.SetAxis("Vertical", -1);
		s.wait(1);
		Assert.True(s.body.transform.position.y < now.y - 1);
	}

	[Fact]
	public void importantGuestsJudgeTheOutfitAndTheBumps() {
		Scene s = new Scene();
		quiet(s);
		Partygoer fan = s.party.importantNPCs[0], critic = s.party.importantNPCs[1];
		// Opinion strings have four colon-separated parts: category, kind, value and a phrase.
		fan.likedProperties.Add("outfit:tie-color:red:red ties");
		s.click("tie", "red");
		s.click("go", "go");
		Engine.Step();
		Assert.Equal(1, s.player.netOpinion);
		// A liked property raises netOpinion by one in a single frame and sets off a good
		// impression.
		Assert.Contains(s.party.goodImpressionGenerator.getAll(), e => e.activeSelf);

		critic.dislikedProperties.Add("outfit:tie-color:red:red ties");
		Engine.Step();
		Assert.Equal(0, s.player.netOpinion);

		// Only the player's bump counts, not another guest's.
		Partygoer other = System.Array.Find(s.guests, g => g != critic);
		other.transform.position = critic.transform.position;
		Engine.Step();
		Assert.Equal(0, s.player.netOpinion);
		other.transform.position = other.startPos;
		s.body.transform.position = critic.wings.transform.position;
		Engine.Step();
		// Touching the critic's wings costs one point.
		Assert.Equal(-1, s.player.netOpinion);
	}

	[Fact]
	public void aDrinkWobblesAndTheSecondEndsInTheDeadScreen() {
		Scene s = new Scene();
		quiet(s);
		s.click("go", "go");
		Engine.SetAxis("Horizontal", -1);
		// Steering left from the spawn at (0, 0) reaches the drink at x -3.5 first.
		stepUntil(() => s.body.drinkCount > 0);
		Assert.Equal(new Vector3(3, 3, 0), s.body.velocityWobbleScale);
		Assert.True(s.body.drunkspinGenerator.gameObject.activeSelf);
		s.player.netOpinion = 3;
		// Still steering left, the body reaches the second drink at x -5.5, which knocks it out.
		stepUntil(() => s.app.deadMode.modeCamera.enabled);
		Assert.True(s.body.knockedOut);
		Assert.Equal("drink", s.party.causeOfEnd);
		Assert.Equal("DRINK has done you in", s.app.deadMode.gotchaText.text);
		// The dead screen shows the netOpinion held at the end, and the score is then reset to 0.
		Assert.Equal("3", s.app.deadMode.scoreValueText.text);
		Assert.Equal(0, s.player.netOpinion);
	}

	[Fact]
	public void theExitEndsTheRoundAndPlanningStartsAgain() {
		Scene s = new Scene();
		quiet(s);
		Exit exit = s.party.levels[0].exit;
		s.click("go", "go");
		// A guest in the exit does not end the round.
		Partygoer guest = s.guests[0];
		guest.transform.position = exit.transform.position;
		Engine.Step();
		// Only the player's body counts for the exit.
		Assert.False(exit.wasReached);
		guest.transform.position = guest.startPos;

		Engine.SetAxis("Horizontal", 1);
		stepUntil(() => s.pre.modeCamera.enabled);
		// Steering right from the spawn reaches the exit at (6, 0). The round ends with cause
		// "left", and wasReached is cleared again by the time planning is back.
		Assert.Equal("left", s.party.causeOfEnd);
		Assert.False(exit.wasReached);
		// Every guest has two fresh likes even though quiet cleared them, so leaving regenerates
		// opinions.
		Assert.All(s.guests, g => Assert.Equal(2, g.likedProperties.Count));
		Assert.Equal(s.party.levels[0].playerSpawn.transform.position, s.body.transform.position);
		Engine.Step();
		// Unlike the dead screen's button, leaving by the exit does not reset the countdown to 60.
		Assert.True(int.Parse(s.app.countdownText.text) < 60);
	}

	[Fact]
	public void theDeadScreenButtonReturnsToPlanningWithTheClockReset() {
		Scene s = new Scene();
		s.wait(10);
		s.app.die("drink");
		quiet(s);
		DeadMode dead = s.app.deadMode;
		// The button's box reaches 0.4 from its centre, so a click 2 units right misses and the
		// dead screen stays.
		s.click(dead.modeCamera, dead.exitButton.transform.position + new Vector3(2, 0, 0));
		Assert.True(dead.modeCamera.enabled);
		Assert.Empty(s.guests[0].likedProperties);

		s.click(dead.modeCamera, dead.exitButton.transform.position);
		Assert.False(dead.modeCamera.enabled);
		Assert.Equal(2, s.guests[0].likedProperties.Count);
		Engine.Step();
		Assert.Equal("60", s.app.countdownText.text);
	}

	[Fact]
	public void generatorsAndEffectsRunTheirPools() {
		Scene s = new Scene();
		s.click("gifts", "cigar");
		Generator smoke = s.body.smokeGenerator;
		// 0.7 s is past the 0.6 s longest delay, so at least one puff is out, within the ±0.5
		// offset range.
		s.wait(0.7f);
		GameObject puff = System.Array.Find(smoke.getAll(), e => e.activeSelf);
		Vector3 offset = puff.transform.position - s.body.transform.position;
		Assert.InRange(offset.x, -0.5f, 0.5f);
		Assert.InRange(offset.y, -0.5f, 0.5f);
		// Copies that turn themselves off are handed out again, so the pool stays at its size.
		s.wait(5);
		Assert.Equal(5, smoke.getAll().Length);
		smoke.disableAll();
		Assert.All(smoke.getAll(), e => Assert.False(e.activeSelf));

		s.party.goodImpressionGenerator.generateOnCenter(Vector3.zero);
		BasicEffectAnim anim = System.Array.Find(s.party.goodImpressionGenerator.getAll(), e => e.activeSelf).GetComponent<BasicEffectAnim>();
		SpriteRenderer sprite = anim.GetComponent<SpriteRenderer>();
		Assert.Equal(0, sprite.color.a);
		Assert.Equal(0.2f, anim.transform.localScale.x);
		// The effect starts at alpha 0 and scale 0.2, is partway at 0.05 s, full at 0.5 s, and has
		// switched itself off by 1.1 s.
		s.wait(0.05f);
		Assert.InRange(sprite.color.a, 0.1f, 0.9f);
		Assert.InRange(anim.transform.localScale.x, 0.3f, 0.9f);
		s.wait(0.45f);
		Assert.Equal(1, sprite.color.a);
		Assert.Equal(1, anim.transform.localScale.x);
		s.wait(0.6f);
		Assert.False(anim.gameObject.activeSelf);

		s.click("gifts", "money");
		s.wait(0.7f);
		GameObject bill = System.Array.Find(s.body.moneyGenerator.getAll(), e => e.activeSelf);
		bill.transform.position = s.body.transform.position;
		Engine.Step();
		// A bill on the player's own body stays active; one moved onto a guest turns off on the
		// next frame.
		Assert.True(bill.activeSelf);
		bill.transform.position = s.guests[0].transform.position;
		Engine.Step();
		Assert.False(bill.activeSelf);
	}
}
