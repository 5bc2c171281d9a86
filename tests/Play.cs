using System;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the engine stand-in is one process-wide scene, so tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// drives the game through the player's scenes and commands, as a user would
public abstract class Play {
	protected static GameManager game {
		get { return GameManager.instance; }
	}

	protected static void NewGame() {
		Host.Start("1");
	}

	protected static void Do(params string[] commands) {
		foreach (string command in commands) Host.Run(command);
	}

	protected static GameObject Find(string path) {
		return Engine.Find(path, true);
	}

	protected static string Shown(string path) {
		return Find(path).GetComponent<Text>().text;
	}

	protected static Square At(int dx, int dy) {
		return game.grid[game.campX + dx, game.campY + dy];
	}

	protected static void Tap(int dx, int dy) {
		Do("tap " + (game.campX + dx) + " " + (game.campY + dy));
	}

	// a square next to the camp, one step away, with no animal on it
	protected static int[] FreeNeighbour() {
		return new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } }.First(offset => At(offset[0], offset[1]).animal == null);
	}

	// the living settler that is best at an attribute
	protected static Settler Best(string attribute) {
		return game.settlers.Values.OrderByDescending(settler => settler.GetAttribute(attribute)).First();
	}

	// portrait, then a tap on the square, then the action bar's button
	protected static void Order(Settler settler, int dx, int dy, string button) {
		Do("click " + settler.id + "_Button");
		Tap(dx, dy);
		Do("click " + button);
	}

	protected static Tool Tool(string id) {
		return GameManager.data.tools[id];
	}

	protected static void Near(float expected, float actual) {
		Assert.InRange(actual, expected - 0.1f, expected + 0.1f);
	}
}
