using UnityEngine;
using System;
using System.Collections.Generic;

//! opinions are just strings of colon-separated keywords
//! for example, "element:subelement:value"
//! 		format		|   example		|  description
//! "outfit:subtype"	"hat-color"		the article type is on certain color
//! "outfit:subtype"	"tie-color"		same as above but for ties
//! "outfit:subtype"	"contains-color"	must be wearing a certain coloired article of clothing
//! "outfit:subtype"	"contains-article"	must have a certain article type anywhere
//! "outfit:subtype"	"special"		various special statements
//! "outfit:special"	"hat-matches-tie"	the hat and tie must match
//! "outfit:special"	"outfit-matches-mine"	the npc must match you
//! "odor:subtype"		"has-odor"		this npc has a certain odor type
//! "money:subtype"		"money-type"		this npc has money of a certain type
//! "alcohol:subtype"	"drinks-above"		this npc has had more than a certain amount of drinks
//! "alcohol:subtype"	"drinks-below"		this npc has had less than a certain amount of drinks
//! "distance:subtype"	"nearness-below"	this npc is near than a certain distance

public class Opinionator {
	
	/// <summary>
	/// Currently returns the same random draw as the positive version.
	/// </summary>
	public static string getRandomNegativeOpinion() {
		string opinion = getRandomOpinion();
		
		return opinion;
	}
	
	public static string getRandomPositiveOpinion() {
		string opinion = getRandomOpinion();
		
		return opinion;
	}
	
	//! get a random opinion
	public static string getRandomOpinion() {
		string opinion;
		
		// Band weights: outfit 30%, odor 20%, alcohol 20%, money 15%, distance 15%.
		float rand = UnityEngine.Random.value;
		if (rand > 0.70f) {
			opinion = getRandomOutfitOpinion();
		} else if (rand > 0.50) {
			opinion = getRandomOdorOpinion();
		} else if (rand > 0.30) {
			opinion = getRandomAlcoholOpinion();
		} else if (rand > 0.15) {
			opinion = getRandomMoneyOpinion();
		} else {
			// Fourth field is the readable phrase; findMatchingQuality reads only the first three.
			opinion = "distance:nearness-below:4:being near";
		}
		
		return opinion;
	}
	
	public static string getRandomOutfitOpinion() {
		string opinion;
		
		float rand = UnityEngine.Random.value;
		if (rand > 0.75f){
			opinion = getRandomColorOpinion();
		} else if (rand > 0.50) {
			opinion = getRandomArticleColorOpinion();
		} else if (rand > 0.25) {
			opinion = getRandomArticlePresenceOpinion();
		} else {
			opinion = getRandomOutfitSpecialOpinion();
		}
		
		return opinion;
	}
	
	public static string getRandomColorOpinion() {
		string checkedColor = getRandomOutfitColor();
		string opinion;
		
		// Special case only so the phrase reads "black" instead of "blacks".
		if (checkedColor == "black") {
			opinion = "outfit:contains-color:black:black";
		} else {
			opinion = "outfit:contains-color:" + checkedColor + ":" + checkedColor + "s";
		}
		
		return opinion;
	}
	
	public static string getRandomArticleColorOpinion() {
		
		// This draw is unused; only article and colour pick the result.
		float rand = UnityEngine.Random.value;
		
		string checkedArticle = getRandomArticleType();

		string checkedColor = getRandomOutfitColor();
		
		// Produces e.g. "outfit:hat-color:red:anyone wearing a red hat"; the colour matches
		// hatType or tieType.
		string opinion = "outfit:" + checkedArticle + "-color:" + checkedColor + ":anyone wearing a " + checkedColor + " " + checkedArticle;
		
		return opinion;
	}
	
	//! get opinion on presence of random article
	public static string getRandomArticlePresenceOpinion() {
		
		string checkedArticle = getRandomArticleType();
		string opinion;
		// Article name stays "tie" for matching; only the phrase changes.
		if (checkedArticle == "tie") {
			opinion = "outfit:contains-article:tie:neckties";
		} else {
			opinion = "outfit:contains-article:" + checkedArticle + ":" + checkedArticle + "s";
		}
		
		return opinion;
	}
	
	//! get opinion on special combinations of articles
	public static string getRandomOutfitSpecialOpinion() {
		
		
		string opinion;
		float rand = UnityEngine.Random.value;
		if (rand > 0.50f) {
			opinion = "outfit:special:hat-matches-tie:matching hat and tie combinations";
		} else {
			
			opinion = "outfit:special:outfit-matches-mine:anyone with a matching outfit";
		}
		
		return opinion;
	}
	
	//! get odor opinion
	public static string getRandomOdorOpinion() {
		
		string opinion;
		float rand = UnityEngine.Random.value;
		if (rand > 0.75f) {
			opinion = "odor:has-odor:cigar:the smell of cigars";
		} else if (rand > 0.50) {
			opinion = "odor:has-odor:perfume:the smell of perfume";
		} else if (rand > 0.25) {
			opinion = "odor:has-odor:cologne:the smell of cologne";
		} else {
			opinion = "odor:has-odor:any:strong odors";
		}
		
		return opinion;
	}
	
	//! get opinion on number of drinks
	public static string getRandomAlcoholOpinion() {
		float rand = UnityEngine.Random.value;
		
		if (rand > 0.50f) {
			// drinks-above 0 means at least one drink; drinks-below 1 means none.
			return "alcohol:drinks-above:0:drunks";
		} else {
			return "alcohol:drinks-below:1:teatotallers";
		}
	}
	
	//! what is your opinion on certain money types
	public static string getRandomMoneyOpinion() {
		float rand = UnityEngine.Random.value;
		
		// Both money opinions match moneyType exactly, so "none" must be the moneyType string
		// used.
		if (rand > 0.50f) {
			return "money:money-type:bags:affluence";
		} else {
			return "money:money-type:none:the non-affluent";
		}
	}
	
	//! what color do you like
	public static string getRandomOutfitColor() {
		// Roughly a third each of black, red, blue.
		float rand = UnityEngine.Random.value;
		if (rand > 0.667f) {
			return "black";
		} else if (rand > 0.333) {
			return "red";
		} else {
			return "blue";
		}
	}
	
	//! random article type
	public static string getRandomArticleType() {
		float rand = UnityEngine.Random.value;
		if (rand > 0.50f) {
			return "tie";
		} else {
			return "hat";
		}
	}
	
	//! check for exact match (new exact check)
	public static bool opinionHasExactMatchInList(string opinion, List<string> listOfOpinions) {
		foreach (string aOp in listOfOpinions) {
			if (aOp == opinion) { return true; }
		}
		
		return false;
	}
	
	public static bool opinionHasLooseMatchInList(string opinion, List<string> listOfOpinions) {
		return false;
	}
	
	public static bool opinionHasContraryInList() {
		
		return false;
	}
	
	//! check for quality match based on opinion
	//! for example: if opinion is outfit:contains-color:red then
	//! 	the method will check the person if it is wearing a red outfit in this
	//!	particular instance
	public static bool findMatchingQuality(string opinion, Partygoer person, Partygoer comparer) {
		
		// Needs at least three fields; fewer throws when indexing split.
		string[] split = opinion.Split(':');
		string identification = split[0];
		string checkedSubtype = split[1];
		string checkedQuality = split[2];
		
		bool isTrue = false;
		
		switch (identification) {
		case "outfit":
			switch(checkedSubtype) {
			case "tie-color":
				isTrue = (person.tieType == checkedQuality);
				break;
			case "hat-color":
				isTrue = (person.hatType == checkedQuality);
				break;
			case "contains-color":
				// Colour in either hat or tie counts.
				isTrue = (person.hatType == checkedQuality || person.tieType == checkedQuality);
				break;
			case "contains-article":
				if (checkedQuality == "hat") {
					isTrue = (person.hatType != "none");
				} else if (checkedQuality == "tie") {
					isTrue = (person.tieType != "none");
				} else {
					Debug.Log("WARNING: unable to check for article type: '" + checkedQuality + "'");
				}
				break;
			case "special":
				if (checkedQuality == "hat-matches-tie") {
					// Two missing articles are equal strings, so "none" is excluded from counting
					// as a match.
					isTrue = (person.hatType == person.tieType && person.hatType != "none");
				} else if (checkedQuality == "outfit-matches-mine") {
					// Needs a non-null comparer, as does the distance case.
					isTrue = (person.hatType == comparer.hatType && person.tieType == comparer.tieType);
				} else {
					Debug.Log ("WARNING: unable to check for special outfit condition: '" + checkedQuality + "'");
				}
				break;
			default:
				Debug.Log("WARNING: unable to compare outfit for subtype: '" + checkedSubtype + "'");
				break;
			}
			break;
		case "odor":
			switch (checkedSubtype) {
			case "has-odor":
				if (checkedQuality == "any") {
					isTrue = (person.odorType != "none");
				} else {
					isTrue = (person.odorType == checkedQuality);
				}
				break;
			default:
				Debug.Log("WARNING: unable to compare odor for subtype: '" + checkedSubtype + "'");
				break;
			}
			break;
		case "money":
			switch (checkedSubtype) {
			case "money-type":
				isTrue = (person.moneyType == checkedQuality);
				break;
			default:
				Debug.Log ("WARNING: unable to compare money for subtype: '" + checkedSubtype + "'");
				break;
			}
			break;
		case "alcohol":
			switch (checkedSubtype) {
			case "drinks-above":
				// Convert.ToInt32 throws on a non-numeric third field.
				isTrue = (person.drinkCount > Convert.ToInt32(checkedQuality));
				break;
			case "drinks-below":
				isTrue = (person.drinkCount < Convert.ToInt32(checkedQuality));
				break;
			default:
				Debug.Log ("WARNING: unable to compare alcohol for subtype: '" + checkedSubtype + "'");
				break;
			}
			break;
		case "distance":
			Vector3 distance = person.transform.position - comparer.transform.position;
			switch (checkedSubtype) {
			case "nearness-below":
				// magnitude is never negative, so Abs changes nothing; the limit 4 is in world
				// units.
				isTrue = (System.Math.Abs(distance.magnitude) < Convert.ToDouble(checkedQuality));
				break;
			default:
				Debug.Log("WARNING: unable to compare distance for subtype: '" + checkedSubtype + "'");
				break;
			}
			break;
		// Unknown types log and count as not matching.
		default:
			Debug.Log("WARNING: unable to compare quality for type: '" + identification + "'");
			break;
		}
		return isTrue;
	}
}
