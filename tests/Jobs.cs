// One test for each job of the game, played as a player would through the example's scenes.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through its scenes, one Fact per job. Each test loads a scene with start, presses
/// named controls with tap, lets play go on with run and calls drop with a prefab and a ship. It
/// then checks scenes, scores, ships, materials and time scale. Some tests set static state, such
/// as ShipScript.canDie, the Touch key of PlayerPrefs or SystemInfo.supportsImageEffects, before a
/// later start in the same test.
/// </summary>
public class Jobs : Play {

	/// <summary>
	/// Active objects tagged with one of Scenes.colours, ships excluded, so only coloured obstacles
	/// are counted.
	/// </summary>
	static int obstaclesOut () {
		return Engine.objects.Count (o => Scenes.colours.Contains (o.tag) && o.activeInHierarchy && o.GetComponent<ShipScript> () == null);
	}

	[Fact]
	public void PlayLeadsThroughLoadingToAGameWithOneShipAndObstaclesOnTheBeat () {
		start ("Menu");
		tap ("Play");
		run (0.1f);
		Assert.Equal ("Loading", Engine.scene);
		run (2);
		Assert.Equal ("Main 2", Engine.scene);
		int spawned = obstaclesOut ();
		run (2);
		Assert.Equal (1, Manager.manager.controller.getActives ());
		Assert.True (obstaclesOut () > spawned);

		// Acc must store Touch as 0; the default 1 given to GetInt makes the check fail if the key
		// was never written.
		start ("Menu");
		tap ("Acc");
		run (0.1f);
		Assert.Equal (0, PlayerPrefs.GetInt ("Touch", 1));
		tap ("LoadLevelNow");
		run (0.1f);
		Assert.Equal ("Main 2", Engine.scene);
	}

	[Fact]
	public void ATapStepsOneLaneAndTheHintsFade () {
		Manager m = start ();
		MoveRotate move = m.controller.moveRotate;
		TouchScript touch = find<TouchScript> ();
		// 0.3 after tapping Right, its hint's _TintColor alpha is still 1; 3 later it is 0.
		tap ("Right", 0.4f);
		run (0.3f);
		Assert.Equal (1, touch.touch_right.material.GetColor ("_TintColor").a);
		run (3);
		Assert.Equal (1, move.getLane ());
		// Lane 1 sits at 60 degrees, compared to one decimal place.
		Assert.Equal (60, move.getAngle (), 1);
		Assert.Equal (0, touch.touch_right.material.GetColor ("_TintColor").a);
		Assert.NotNull (move.instructionsToRotate);
		tap ("Left");
		run (3);
		Assert.Equal (0, move.getLane ());
		Assert.True (move.instructionsToRotate == null);
	}

	[Fact]
	public void TiltSteersOnlyOnceAccWasChosen () {
		MoveRotate move = start ().controller.moveRotate;
		// Tilt does nothing until Touch is 0; that setting stays for the second start, where
		// tilting then levelling moves one lane.
		tap ("tilt", 0.5f);
		run (3);
		Assert.Equal (0, move.getLane ());

		PlayerPrefs.SetInt ("Touch", 0);
		move = start ().controller.moveRotate;
		tap ("tilt", 0.5f);
		run (0.3f);
		tap ("tilt", 0);
		run (3);
		Assert.Equal (1, move.getLane ());
	}

	[Fact]
	public void SwapsTurnTheShipsRoundTheirSlotsForABonus () {
		Manager m = start ();
		ShipsControllerScript c = m.controller;
		run (0.1f);
		tap ("SwapRight");
		run (0.1f);
		Assert.Equal (0, m.getScore ());
		tap ("Q", 0.1f);
		run (0.2f);
		Assert.True (c.instructionsToSwap.activeSelf);
		int[] before = Enumerable.Range (0, 3).Select (i => c.getShipIndex (i)).ToArray ();
		tap ("SwapRight");
		run (0.1f);
		// SwapRight moves each slot's ship one slot down: slots holding {a, b, c} come to hold {b,
		// c, a}.
		Assert.Equal (new[] { before [1], before [2], before [0] }, Enumerable.Range (0, 3).Select (i => c.getShipIndex (i)));
		tap ("SwapLeft");
		run (1);
		Assert.Equal (before, Enumerable.Range (0, 3).Select (i => c.getShipIndex (i)));
		// The two swaps after Q earn 10 between them; the earlier swap before Q earned nothing.
		Assert.Equal (10, m.getScore ());
		Assert.True (c.instructionsToSwap == null);
		Assert.Equal (c.shipPosition [1].transform.position, ship (1).transform.position);
	}

	[Fact]
	public void CatchingItsColourScoresAndUpgradesTheShip () {
		Manager m = start ();
		run (0.6f);
		ShipScript s = ship (0);
		// Pool prefabs are indexed like ship colours, so this prefab is the ship's own colour.
		GameObject same = m.obstacles.pool.prefabs [s.index];
		for (int i = 0; i < 4; i++) {
			drop (same, s);
			run (0.4f);
		}
		Assert.Equal (40, m.getScore ());
		Assert.True (s.thing.activeSelf && s.tail.activeSelf);
		// 1.25 cubed is about 1.953, compared to three decimals; the two catches at the end must
		// not grow it further.
		Assert.Equal (1.25f * 1.25f * 1.25f, s.core.transform.localScale.x, 3);
		Assert.Same (m.visualizer.laneMaterials [s.index], laneMaterial (0));
		drop (same, s);
		run (0.15f);
		// The fifth catch is worth 20 (60 minus 40), shown by the newest TextMesh, which then
		// rises and fades.
		Assert.Equal (60, m.getScore ());
		TextMesh popup = Engine.objects.Select (o => o.GetComponent<TextMesh> ()).Last (t => t != null);
		Assert.Equal ("20", popup.text);
		float y = popup.transform.localPosition.y;
		run (0.2f);
		Assert.True (popup.transform.localPosition.y > y && popup.color.a < 1);
		drop (same, s);
		run (0.1f);
		drop (same, s);
		run (0.5f);
		Assert.Equal (1.25f * 1.25f * 1.25f, s.core.transform.localScale.x, 3);
	}

	[Fact]
	public void AnotherColourLosesTheShipAndTheLastEndsTheGame () {
		Manager m = start ();
		run (1.2f);
		tap ("Q", 0.02f);
		run (0.1f);
		ShipScript a = ship (0), b = ship (1);
		GameObject[] kinds = m.obstacles.pool.prefabs;
		drop (kinds [a.index], a);
		run (0.3f);
		// Its own colour keeps lane 0 off material 7; ship b's colour then loses ship a, halves
		// the time scale and turns lane 0 to material 7.
		Assert.NotSame (m.visualizer.laneMaterials [7], laneMaterial (0));
		drop (kinds [b.index], a);
		run (0.2f);
		Assert.Equal (1, m.controller.getActives ());
		Assert.Equal (0.5f, Time.timeScale);
		Assert.Same (m.visualizer.laneMaterials [7], laneMaterial (0));
		run (0.5f);
		Assert.Contains (Engine.objects, o => o.tag == "Power_Up" && o.activeInHierarchy);

		// Each Finish flips ShipScript.canDie: after the first, a wrong colour leaves b alive;
		// after the second, it loses the last ship.
		tap ("Finish");
		drop (kinds [a.index], b);
		run (0.2f);
		Assert.Equal (1, m.controller.getActives ());
		tap ("Finish");
		drop (kinds [a.index], b);
		run (0.2f);
		Assert.Equal (0, m.controller.getActives ());
		Assert.True (m.obstacles == null);
		run (2.5f);
		// If the scene is still Main 2 after 2.5, tapping Ad must move it on; either way it ends
		// at GameOver.
		if (Engine.scene == "Main 2") {
			tap ("Ad");
			run (0.1f);
		}
		Assert.Equal ("GameOver", Engine.scene);
	}

	[Fact]
	public void PickupsAddShipsAndScore () {
		Manager m = start ();
		run (1.2f);
		ShipScript s = ship (0);
		drop (m.obstacles.life.prefabs [0], s);
		run (0.1f);
		int second = ship (1).index;
		Assert.Equal (0.5f, Time.timeScale);
		Assert.True (m.lifeSound.isPlaying && m.controller.lifeFeedback [second].isPlaying);
		Assert.Equal (m.shipColors [second], m.skybox.color);
		drop (find<PowerUps> ().ships [0], s);
		run (0.1f);
		Assert.Equal (3, m.controller.getActives ());
		drop (m.obstacles.music.prefabs [0], s);
		run (0.3f);
		Assert.Equal (50, m.getScore ());
		Assert.Same (m.visualizer.laneMaterials [s.index], laneMaterial (0));

		// The first music comes 8 to 15 s of game time in (5 to 12 s here), the ship pickup 5 to 20 s in.
		ShipScript.canDie = false;
		start ();
		// 4.9 is just under the 5 s floor, and 4.9 + 7.2 = 12.1 is just over the 12 s ceiling;
		// 12.1 + 5 = 17.1 passes 17 s, which is 20 s of game time here.
		run (4.9f);
		Assert.DoesNotContain (Engine.objects, o => o.tag == "Music");
		run (7.2f);
		Assert.Contains (Engine.objects, o => o.tag == "Music");
		run (5);
		Assert.Contains (Engine.objects, o => o.tag == "Player" && o.GetComponent<Collider> () != null);
	}

	[Fact]
	public void OneSpawnABeatWhileTempoAndDifficultyRise () {
		ShipScript.canDie = false;
		Manager m = start ();
		run (0.7f);
		Transform lane = m.lane.transform;
		float biggest = 0;
		for (int i = 0; i < 25; i++) {
			run (0.02f);
			biggest = Mathf.Max (biggest, lane.localScale.x);
		}
		Assert.True (biggest > 1.2f);
		Assert.Equal (120, m.obstacles.bpm);
		int[] seen = new int[5];
		// getDifficulty indexes seen, so a value outside 0 to 4 throws; all five levels must
		// appear over 130 runs of 1.
		for (int t = 0; t < 130; t++) {
			run (1);
			seen [m.obstacles.getDifficulty ()]++;
		}
		Assert.All (seen, n => Assert.True (n > 0));
		Assert.Equal (130, m.obstacles.bpm);
	}

	[Fact]
	public void EachBeatTheBarsJumpToTheMusicAndLeaveATunnelSegment () {
		Manager m = start ();
		run (0.3f);
		Assert.Contains (m.visualizer.bar, b => b.GetComponent<Animation> () ["ArmatureAction"].time > 0.1f);
		Assert.Equal (m.visualizer.bar.Select (b => b.GetComponent<Animation> () ["ArmatureAction"].time), m.visualizer.bar2.Select (b => b.GetComponent<Animation> () ["ArmatureAction"].time));
		Assert.Single (Engine.objects, o => o.tag == "Fundo");
		// With the audio stopped, every bar's animation must be back at 0 within 0.25.
		m.visualizer.aSource.Stop ();
		run (0.25f);
		Assert.All (m.visualizer.bar, b => Assert.Equal (0, b.GetComponent<Animation> () ["ArmatureAction"].time));
	}

	[Fact]
	public void TheRigReplaysTheLeadersCurvesAndTheShipsBank () {
		ShipScript.canDie = false;
		Manager m = start ();
		RandomMovement[] movers = Engine.objects.Select (o => o.GetComponent<RandomMovement> ()).Where (r => r != null).ToArray ();
		run (0.02f);
		// The first mover's rotation after one frame; 3.1 later the second mover holds the same
		// value and the controller's rotation is half of it.
		float first = movers [0].nextRotation;
		run (3.1f);
		Assert.Equal (first, movers [1].nextRotation);
		Assert.Equal (first / 2, m.controller.rotation);
		int score = m.getScore ();
		run (1);
		Assert.True (m.getScore () >= score + 19);
		Assert.True (m.controller.currentRot * first > 0);
		Assert.NotEqual (Quaternion.identity, ship (0).transform.localRotation);
	}

	[Fact]
	public void PauseMenu () {
		var said = output ();
		Manager m = start ();
		tap ("Pause");
		run (0.1f);
		Assert.Equal (0, Time.timeScale);
		// Its particles must reach a time over 0.15 during 0.2 of pause, although timeScale is 0.
		ParticleSystem particles = find<UnscaledTimeParticle> ().GetComponent<ParticleSystem> ();
		run (0.2f);
		Assert.True (particles.time > 0.15f);
		tap ("Options");
		tap ("Leaderboards");
		run (0.1f);
		// Split length minus one counts occurrences: Options and Leaderboards together must print
		// vibrate twice.
		Assert.Equal (2, said.ToString ().Split ("vibrate").Length - 1);
		Assert.Contains ("leaderboard", said.ToString ());
		tap ("Pause");
		run (0.1f);
		Assert.Equal (1, Time.timeScale);
		Assert.False (m.pauseMenu.activeSelf);
		tap ("Pause");
		run (0.1f);
		tap ("Restart");
		run (0.1f);
		Assert.NotSame (m, Manager.manager);
		tap ("Pause");
		run (0.1f);
		tap ("sair");
		run (0.1f);
		Assert.True (Engine.quit);
	}

	[Fact]
	public void AnAdCachedAtStartIsShownOnce () {
		var said = output ();
		start ("Menu");
		run (0.1f);
		ShowAd.showAd ();
		ShowAd.showAd ();
		// Two parts from Split means one occurrence: the two calls show the ad only once.
		Assert.Equal (2, said.ToString ().Split ("ad: shown").Length);
	}

	[Fact]
	public void ImageEffectsPassTheImageThroughTheirMaterialsOrSwitchOff () {
		start ();
		find<SepiaToneEffect> ().shader.isSupported = false;
		run (0.02f);
		Assert.False (find<SepiaToneEffect> ().enabled);
		var passes = Camera.main.rendered.passes;
		Assert.Equal (4, passes.Count);
		Assert.Equal (find<GrayscaleEffect> ().textureRamp, passes [0].properties ["_RampTex"]);
		// 0f and the float result of 50 * Deg2Rad matter: the properties are boxed objects, and a
		// boxed int would not equal a boxed float.
		Assert.Equal (0f, passes [0].properties ["_RampOffset"]);
		Assert.Equal (find<ColorCorrectionEffect> ().textureRamp, passes [1].properties ["_RampTex"]);
		Assert.Equal (50 * Mathf.Deg2Rad, passes [3].properties ["_Angle"]);
		Assert.Equal (new Vector2 (0.4f, 0.4f), passes [3].properties ["_Radius"]);

		SystemInfo.supportsImageEffects = false;
		start ();
		run (0.02f);
		Assert.Empty (Camera.main.rendered.passes);
	}

	[Fact]
	public void SpawnerFillsMostSpawnPoints () {
		int filled = 0;
		// Ten seeds by six child points is 60; 30 to 54 filled means from half to 90 percent.
		for (int seed = 0; seed < 10; seed++) {
			start ("Main 2", seed);
			run (0.02f);
			Transform spawner = find<Spawner> ().transform;
			Assert.DoesNotContain (Engine.objects, o => o.GetComponent<Collider> () != null && Vector3.Distance (o.transform.position, spawner.position) < 0.1f);
			filled += Enumerable.Range (0, 6).Count (l => Engine.objects.Any (o => o.GetComponent<Collider> () != null && Vector3.Distance (o.transform.position, spawner.GetChild (l).position) < 0.1f));
		}
		Assert.InRange (filled, 30, 54);
	}

	[Fact]
	public void TilingSetsTheQuadsUVsEveryFrame () {
		start ();
		run (0.02f);
		Tiling tiling = find<Tiling> ();
		tiling.tilling = new Vector2 (1, 2);
		run (0.02f);
		// Within one frame the four UVs follow tilling: each coordinate is the tilling value or
		// that value plus 4.
		Assert.Equal (new[] { new Vector2 (1, 2), new Vector2 (5, 6), new Vector2 (1, 6), new Vector2 (5, 2) }, tiling.filter.mesh.uv);
	}

	[Fact]
	public void QAddsShipsAndFinishMakesThemSafe () {
		Manager m = start ();
		tap ("Q", 0.2f);
		run (0.3f);
		Assert.Equal (3, m.controller.getActives ());
		tap ("Finish");
		run (0.1f);
		Assert.False (ShipScript.canDie);
		tap ("Finish");
		run (0.1f);
		Assert.True (ShipScript.canDie);
	}
}
