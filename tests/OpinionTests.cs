using UnityEngine;
using Xunit;

public class OpinionTests {
	[Fact]
	public void findMatchingQualityReadsTheOutfit() {
		Scene s = new Scene();
		s.body.donTie("red");
		Assert.True(Opinionator.findMatchingQuality("outfit:tie-color:red:x", s.body, s.guests[0]));
		Assert.False(Opinionator.findMatchingQuality("outfit:tie-color:blue:x", s.body, s.guests[0]));
	}
}
