using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene that the start builds, in a fresh engine world with a seeded Random, after its first
/// frame; it is driven as a player drives it.
/// </summary>
public class Scene {
	public readonly App app;
	public readonly Player player;
	public readonly Partygoer body;
	public readonly PrePartyMode pre;
	public readonly PartyMode party;
	public readonly Partygoer[] guests;

	public Scene(int seed = 1) {
		Engine.Reset();
		Random.InitState(seed);
		app = Program.build();
		Engine.Step();
		player = app.player;
		body = player.myself;
		pre = app.prePartyMode;
		party = app.partyMode;
		guests = party.levels[0].GetComponentsInChildren<Partygoer>();
	}

	public void wait(float seconds) {
		for (int i = 0; i < seconds * 60; i++) {
			Engine.Step();
		}
	}

	public void click(Camera cam, Vector3 point) {
		Engine.Click(cam.WorldToScreenPoint(point));
		Engine.Step();
	}

	/// <summary>
	/// Clicks a planning button of that group and id where the planning camera shows it.
	/// </summary>
	public Button click(string group, string id) {
		foreach (Button b in pre.GetComponentsInChildren<Button>()) {
			if (b.group == group && b.id == id) {
				click(pre.modeCamera, b.transform.position);
				return b;
			}
		}
		throw new System.Exception("no button " + group + ":" + id);
	}
}
