// The rules and branches that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class Rules : Play {

	/// <summary>
	/// Lists the colour index of each active ship in slot order, so with three active ships and a
	/// first index of 2 it returns [2, 0, 1].
	/// </summary>
	static int[] slots (ShipsControllerScript c) {
		return Enumerable.Range (0, c.getActives ()).Select (c.getShipIndex).ToArray ();
	}

	[Fact]
	public void LanesAreSixtyDegreesAndAReleaseSettlesInTheNearest () {
		MoveRotate move = start ().controller.moveRotate;
		// Each angle is read as the nearest lane. As asserted, 50 gives lane 1, -20 and 29 give
		// lane 0, and 300 and -90 give lane 5.
		Assert.Equal (new[] { 1, 0, 0, 5, 5 }, new[] { 50f, -20f, 29f, 300f, -90f }.Select (a => move.getLane (a)));
		// The held button keeps acting over the whole run, and the assertion is checked after it
		// ends.
		tap ("Left");
		run (3);
		Assert.Equal (5, move.getLane ());
		tap ("Right", 1.2f);
		run (4);
		Assert.Equal (0, move.getLane ());
	}

	[Fact]
	public void ShipsTakeTheirSlotsByColourAndLossesCloseTheGaps () {
		Manager m = start ();
		ShipsControllerScript c = m.controller;
		run (0.6f);
		tap ("Q", 0.04f);
		run (0.6f);
		int first = c.getShipIndex (0);
		// Slots hold consecutive colours that wrap mod 3, so a first index of 1 gives [1, 2, 0].
		// The third ship sits in lane 5.
		Assert.Equal (new[] { first, (first + 1) % 3, (first + 2) % 3 }, slots (c));
		Assert.Equal (5, c.getLane ((first + 2) % 3));
		// The slot 1 ship has colour first+1 but meets an obstacle of colour first, which loses
		// that ship. The last ship then moves up to close the gap.
		drop (m.obstacles.pool.prefabs [first], ship (1));
		run (0.3f);
		Assert.Equal (new[] { first, (first + 2) % 3 }, slots (c));
		// A second Q restores all three ships in their colour order.
		tap ("Q", 0.02f);
		run (0.1f);
		Assert.Equal (new[] { first, (first + 1) % 3, (first + 2) % 3 }, slots (c));
		// This time slot 0 is lost, and the two ships left keep their relative order.
		drop (m.obstacles.pool.prefabs [(first + 1) % 3], ship (0));
		run (0.3f);
		Assert.Equal (new[] { (first + 2) % 3, (first + 1) % 3 }, slots (c));
	}

	[Fact]
	public void ObstaclesWaitForTheShipsColourThenPutItInALane () {
		start ();
		run (0.02f);
		string colour = Scenes.colours [ship (0).index];
		// Counts every colour-tagged object, and separately those tagged with the ship's colour,
		// as a baseline for the waits below.
		int all = Engine.objects.Count (o => Scenes.colours.Contains (o.tag)), same = Engine.objects.Count (o => o.tag == colour);
		run (0.43f);
		// No colour-tagged object appears during the first 0.45 s.
		Assert.Equal (all, Engine.objects.Count (o => Scenes.colours.Contains (o.tag)));
		run (0.3f);
		Assert.True (Engine.objects.Count (o => o.tag == colour) > same);
	}

	[Fact]
	public void ThePoolPutsObstaclesInDistinctLanesAndReusesThem () {
		Manager m = start ();
		run (0.02f);
		ObstaclePooling pool = m.obstacles.pool;
		Transform at = pool.transform;
		// The call places three obstacles tagged "Pink" around the pool.
		pool.chooseObstacle (0, 1, 3);
		GameObject[] placed = Engine.objects.Where (o => o.activeSelf && o.GetComponent<Collider> () != null && Vector3.Distance (o.transform.position, at.position) < Scenes.Radius + 0.01f).ToArray ();
		Assert.Equal (3, placed.Length);
		Assert.All (placed, o => Assert.Equal ("Pink", o.tag));
		// Each placed object is matched to the lane whose offset, turned by the pool's rotation,
		// lies within 0.01 of its position. Three distinct lanes means no two obstacles share a
		// lane.
		Assert.Equal (3, placed.Select (o => Enumerable.Range (0, 6).First (l => Vector3.Distance (o.transform.position, at.position + at.rotation * Scenes.lane (l)) < 0.01f)).Distinct ().Count ());
		pool.erase ();
		Assert.All (placed, o => Assert.False (o.activeSelf));
		// One of the erased pink objects becomes active again, and five non-pink colliders
		// surround it.
		pool.chooseObstacle (1, 1, 1);
		Assert.Equal (1, placed.Count (o => o.activeSelf));
		Assert.Equal (5, Engine.objects.Count (o => o.activeSelf && o.tag != "Pink" && o.GetComponent<Collider> () != null && Vector3.Distance (o.transform.position, at.position) < Scenes.Radius + 0.01f));
	}

	[Fact]
	public void AdsShowAnAdvertOrGameOver () {
		bool[] seen = new bool[2];
		// Seeds 0 to 5 must produce both an advert and a game over between them.
		for (int seed = 0; seed < 6; seed++) {
			Manager m = start ("Main 2", seed);
			run (0.02f);
			Ads.getInstance ().show ();
			bool advert = Ads.getInstance ().ads.Any (a => a.activeSelf);
			// An advert and a switch to "GameOver" never happen together, and music plays only
			// when there is no advert.
			Assert.NotEqual (advert, Engine.next == "GameOver");
			Assert.Equal (!advert, m.visualizer.aSource.isPlaying);
			seen [advert ? 1 : 0] = true;
		}
		Assert.All (seen, Assert.True);
	}

	[Fact]
	public void LanesMixTheColoursCaughtAndResetOnALoss () {
		AudioVisualizer v = start ().visualizer;
		Material[] lanes = v.laneMaterials;
		// The materials asserted for lane 2 depend on the colours caught in that lane, and a wrong
		// catch changes the material again.
		v.gotObstacle (0, 2);
		v.gotObstacle (1, 2);
		v.gotObstacle (0, 2);
		Assert.Same (lanes [3], laneMaterial (2));
		v.gotObstacle (2, 2);
		Assert.Same (lanes [6], laneMaterial (2));
		v.gotWrongObstacle (1, 2);
		Assert.Same (lanes [7], laneMaterial (2));
		v.gotObstacle (2, 3);
		v.gotObstacle (0, 3);
		Assert.Same (lanes [4], laneMaterial (3));
		Assert.Same (lanes [4], v.bar2 [3].GetComponent<Renderer> ().material);
	}

	[Fact]
	public void TouchesWhilePausedOnlyReachThePauseMenu () {
		Manager m = start ();
		run (0.6f);
		drop (m.obstacles.life.prefabs [0], ship (0));
		run (0.1f);
		tap ("SwapRight");
		run (0.1f);
		// The life pickup plus the swap bring the score to 5.
		Assert.Equal (5, m.getScore ());
		tap ("Pause");
		run (0.1f);
		// Once the game is paused, these touches change neither the score nor the rotation angle.
		tap ("SwapRight");
		tap ("Right", 0.3f);
		run (0.5f);
		Assert.Equal (5, m.getScore ());
		Assert.Equal (0, m.controller.moveRotate.getAngle ());
	}

	[Fact]
	public void RandomMovesQueuesTheLeadersCurvesForTheRig () {
		start ();
		run (0.02f);
		RandomMoves moves = find<RandomMoves> ();
		// The values from the calls with 2 and 0 come back in the same order from the calls with
		// 1.
		Vector3 first = moves.nextCurve (2), second = moves.nextCurve (0);
		Assert.InRange (second.x, 1, 6);
		Assert.InRange (second.y, -10, 10);
		Assert.Contains (second.z, new[] { 0f, 1f });
		Assert.InRange (moves.nextWait (0), second.x + 1, second.x + 2);
		Assert.Equal (first, moves.nextCurve (1));
		Assert.Equal (second, moves.nextCurve (1));
		float wait = moves.nextWait (2);
		Assert.Equal (wait, moves.nextWait (1));
		// As asserted, getPosition(2) gives the first position stored, and the calls with 1 then
		// return both positions in order.
		moves.setPosition (Vector3.one);
		moves.setPosition (Vector3.up);
		Assert.Equal (Vector3.one, moves.getPosition (2));
		Assert.Equal (Vector3.one, moves.getPosition (1));
		Assert.Equal (Vector3.up, moves.getPosition (1));
	}

	[Fact]
	public void EachColoursMultiplierAddsOneUntilItsShipIsLost () {
		Manager m = start ();
		run (0.6f);
		ShipScript s = ship (0);
		// After these multiplier calls, a catch of the ship's own colour scores 30.
		m.gotMultiply (0);
		m.gotMultiply (1);
		m.gotMultiply (1);
		drop (m.obstacles.pool.prefabs [s.index], s);
		run (0.4f);
		Assert.Equal (30, s.lastScore);
		// After lostMultiply(1), a music obstacle scores 100.
		m.lostMultiply (1);
		drop (m.obstacles.music.prefabs [0], s);
		run (0.4f);
		Assert.Equal (100, s.lastScore);
	}
}
