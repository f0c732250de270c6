/*
 * Checks the single rules the jobs rest on by calling the game's methods directly on a fresh
 * Scene. It covers how opinion strings are matched against a body, how opinions, inventory and
 * outfits are drawn and reset, when a drink counts and how planning buttons are switched. Several
 * tests pin down the exceptions thrown on malformed input.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests {
	[Fact]
	public void findMatchingQualityChecksEachKindOfOpinion() {
		Scene s = new Scene();
		Partygoer me = s.body, other = s.guests[0];
		me.donHat("red");
		me.donTie("red");
		me.donOdor("cologne");
		me.donCash("bags");
		other.donHat("red");
		other.donTie("red");
		// The other guest stands 3 units away, so nearness-below 4 matches and nearness-below 2
		// does not.
		other.transform.position = me.transform.position + new Vector3(3, 0, 0);
		System.Func<string, bool> matches = opinion => Opinionator.findMatchingQuality(opinion, me, other);
		Assert.True(matches("outfit:hat-color:red"));
		Assert.True(matches("outfit:tie-color:red"));
		Assert.True(matches("outfit:contains-color:red"));
		Assert.False(matches("outfit:contains-color:blue"));
		Assert.True(matches("outfit:contains-article:hat"));
		Assert.True(matches("outfit:contains-article:tie"));
		Assert.True(matches("outfit:special:hat-matches-tie"));
		Assert.True(matches("outfit:special:outfit-matches-mine"));
		Assert.True(matches("odor:has-odor:any"));
		Assert.True(matches("odor:has-odor:cologne"));
		Assert.False(matches("odor:has-odor:perfume"));
		Assert.True(matches("money:money-type:bags"));
		Assert.False(matches("alcohol:drinks-above:0"));
		Assert.True(matches("alcohol:drinks-below:1"));
		Assert.True(matches("distance:nearness-below:4"));
		Assert.False(matches("distance:nearness-below:2"));
		// A category the matcher does not handle gives false.
		Assert.False(matches("mood:happy:yes"));
		// The count after drinks-above must parse as a number; a word throws FormatException.
		Assert.Throws<System.FormatException>(() => matches("alcohol:drinks-above:many"));

		// Nothing worn is no article and no smell, and two missing articles are no match.
		me.removeHat();
		me.removeTie();
		me.removeOdor();
		Assert.False(matches("outfit:contains-article:hat"));
		// Both articles read "none" now, yet hat-matches-tie is false.
		Assert.False(matches("outfit:special:hat-matches-tie"));
		Assert.False(matches("outfit:special:outfit-matches-mine"));
		Assert.False(matches("odor:has-odor:any"));
		me.takeDrink();
		Assert.True(matches("alcohol:drinks-above:0"));
		Assert.False(matches("alcohol:drinks-below:1"));

		for (int i = 0; i < 300; i++) {
			// Across 300 draws every random opinion has the four-part form.
			Assert.Equal(4, Opinionator.getRandomOpinion().Split(':').Length);
		}
	}

	[Fact]
	public void theSmellOfCigarsMatchesTheCigar() {
		Scene s = new Scene();
		s.click("gifts", "cigar");
		string opinion = "";
		// Draws random odor opinions until the cigar phrase comes up, then checks that the cigar
		// gift matches it.
		while (!opinion.EndsWith("the smell of cigars")) {
			opinion = Opinionator.getRandomOdorOpinion();
		}
		Assert.True(Opinionator.findMatchingQuality(opinion, s.body, s.guests[0]));
	}

	[Fact]
	public void aGuestNeverHoldsOneOpinionTwice() {
		Scene s = new Scene();
		Partygoer g = s.guests[0];
		// Repeated 300 times because opinions are random: the two likes always differ, and the
		// dislike is never one of them.
		for (int i = 0; i < 300; i++) {
			g.likedProperties.Clear();
			g.dislikedProperties.Clear();
			g.generateOpinions();
			Assert.Equal(2, g.likedProperties.Count);
			Assert.NotEqual(g.likedProperties[0], g.likedProperties[1]);
			Assert.DoesNotContain(g.dislikedProperties[0], g.likedProperties);
		}
	}

	[Fact]
	public void theInventoryHoldsEachItemOnce() {
		Scene s = new Scene();
		Player p = s.player;
		p.resetInventory();
		p.collectItem("hat:red");
		p.collectItem("tie:blue");
		p.collectItem("gift:cigar");
		// Collecting an item twice keeps one copy, as Assert.Single on hats shows.
		p.collectItem("hat:red");
		Assert.True(p.hasItem("hat:red") && p.hasItem("tie:blue") && p.hasItem("gift:cigar"));
		Assert.False(p.hasItem("tie:red"));
		Assert.False(p.hasItem("shoe:red"));
		Assert.Single(p.hats);
		// An entry without a colon has no item part, so hasItem throws IndexOutOfRangeException.
		Assert.Throws<System.IndexOutOfRangeException>(() => p.hasItem("hat"));
		p.resetInventory();
		Assert.False(p.hasItem("hat:red") || p.hasItem("tie:blue") || p.hasItem("gift:cigar"));

		p.hatList.Clear();
		p.tieList.Clear();
		// With the hat and tie lists empty, every draw over 50 tries is a gift.
		for (int i = 0; i < 50; i++) {
			Assert.StartsWith("gift:", p.getRandomGift());
		}
	}

	[Fact]
	public void aPartygoerDressesDrinksAndResets() {
		Scene s = new Scene();
		Partygoer g = s.guests[0];
		// An unknown colour is recorded in hatType but shows none of the three hat sprites.
		g.donHat("green");
		Assert.Equal("green", g.hatType);
		Assert.False(g.redHat.activeSelf || g.blueHat.activeSelf || g.blackHat.activeSelf);

		// soberUp on a sober guest and a second soberUp after one drink both leave drinkCount 0
		// and the wobble scale at (1, 1, 0).
		g.soberUp();
		g.takeDrink();
		g.soberUp();
		Assert.Equal(0, g.drinkCount);
		Assert.Equal(new Vector3(1, 1, 0), g.velocityWobbleScale);
		Assert.False(g.drunkspinGenerator.gameObject.activeSelf);
		g.knockOut();
		Assert.True(g.knockedOut);
		Assert.Equal(180, g.transform.localRotation.eulerAngles.z);

		g.transform.position = new Vector3(9, 9, 0);
		g.donTie("red");
		g.reset();
		Assert.Equal(g.startPos, g.transform.position);
		// startPos is not overwritten by the move to (9, 9), so reset returns the guest to where
		// it was built.
		Assert.NotEqual(new Vector3(9, 9, 0), g.startPos);
		Assert.Empty(g.likedProperties);
		Assert.Empty(g.dislikedProperties);
		Assert.Equal("none", g.hatType);
		Assert.Equal("none", g.tieType);
		Assert.False(g.knockedOut);
		Assert.False(g.isImportantNPC);
	}

	[Fact]
	public void onlyAHeadDrinksAndNotTwiceWithinTheDelay() {
		Scene s = new Scene();
		s.wait(1);
		Vector3 drink = s.party.levels[0].GetComponentInChildren<Drinkable>().transform.position;
		// At this offset the head's centre is about 0.76 from the drink, more than 0.25 + 0.4,
		// while the body and wings circles overlap the drink; no drink is taken.
		s.body.transform.position = drink + new Vector3(0.7f, -0.2f, 0);
		Engine.Step();
		Assert.Equal(0, s.body.drinkCount);
		// Half a unit below the drink puts the head, which sits 0.5 above the body, right on it.
		s.body.transform.position = drink - new Vector3(0, 0.5f, 0);
		Engine.Step();
		Assert.Equal(1, s.body.drinkCount);
		s.body.transform.position = drink + new Vector3(3, 0, 0);
		Engine.Step();
		s.body.transform.position = drink - new Vector3(0, 0.5f, 0);
		Engine.Step();
		// Leaving and coming back on the next frame is still within the delay, so the count stays
		// at 1.
		Assert.Equal(1, s.body.drinkCount);
	}

	[Fact]
	public void setButtonChangesEachButtonWithTheIdAndAnUnknownGroupThrows() {
		Scene s = new Scene();
		Button[] gifts = s.pre.giftButtons;
		// Two buttons now share the id, and setButton switches off both of them.
		gifts[1].id = "cologne";
		s.pre.setButton("gifts", "cologne", false);
		Assert.False(gifts[0].isAvailable());
		Assert.False(gifts[1].isAvailable());
		Assert.True(gifts[2].isAvailable());
		// An unknown group throws NullReferenceException.
		Assert.Throws<System.NullReferenceException>(() => s.pre.setButton("shoes", "red", true));
	}
}
