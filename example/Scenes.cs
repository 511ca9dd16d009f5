// Unity's part, for the scripts under src/: the scenes as a Unity scene would hold them, with the
// fields that the inspector would set, prefabs kept out of the scene, blank placeholder art and a
// generated placeholder tune.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// The interface camera of every scene stands far from the game's world; its buttons lie in front of it.
	/// </summary>
	public static readonly Vector3 UI = new Vector3 (0, -100000, 0);
	/// <summary>
	/// The lanes' distance from the path, and the speed along it.
	/// </summary>
	public const float Radius = 8, Speed = 40;
	public static readonly string[] colours = { "Ice", "Pink", "Lime" };

	public static void register () {
		Engine.build = new[] { "Menu", "Main 2", "Loading" }.ToList ();
		Engine.scenes ["Menu"] = menu;
		Engine.scenes ["Loading"] = loading;
		Engine.scenes ["Main 2"] = main;
	}

	static GameObject make (string name, Transform parent = null, Vector3 at = default (Vector3), string tag = "Untagged") {
		GameObject o = new GameObject (name, parent);
		o.transform.localPosition = at;
		o.tag = tag;
		return o;
	}

	static Material material (Color c, string property = "_Color") {
		Material m = new Material (new Shader ());
		m.SetColor (property, c);
		return m;
	}

	/// <summary>
	/// A blank placeholder with a box collider.
	/// </summary>
	static GameObject solid (string name, string tag, Transform parent = null, Vector3 at = default (Vector3), float w = 3, float h = 3) {
		GameObject o = make (name, parent, at, tag);
		o.AddComponent<Collider> ().size = new Vector3 (w, h, 3);
		o.AddComponent<Renderer> ().material = material (Color.white);
		return o;
	}

	static GameObject button (string tag, Transform ui, float x, float y, float w = 200, float h = 60, float z = 10) {
		return solid (tag, tag, ui, new Vector3 (x, y, z), w, h);
	}

	/// <summary>
	/// Lane l of a ring round the forward axis.
	/// </summary>
	public static Vector3 lane (int l) {
		return Quaternion.AngleAxis (60 * l, Vector3.forward) * Vector3.down * Radius;
	}

	static Camera interfaceCamera () {
		return make ("Interface", null, UI).AddComponent<Camera> ();
	}

	static TouchScript touchScript (Camera ui) {
		TouchScript touch = ui.gameObject.AddComponent<TouchScript> ();
		touch.interfaceCam = ui;
		return touch;
	}

	static void menu () {
		Camera ui = interfaceCamera ();
		touchScript (ui);
		string[] names = { "Play", "Touch", "Acc", "Leaderboards", "Options", "sair" };
		for (int i = 0; i < names.Length; i++)
			button (names [i], ui.transform, 400, 420 - 70 * i);
		make ("AdBuddiz").AddComponent<AdBuddizStarter> ();
	}

	static void loading () {
		Camera ui = interfaceCamera ();
		TouchScript touch = touchScript (ui);
		touch.loadLevel = ui.gameObject.AddComponent<LoadLevelInSeconds> ();
		touch.loadLevel.level = "Main 2";
		button ("LoadLevelNow", ui.transform, 400, 240);
	}

	/// <summary>
	/// A generated tune: one note a beat at 120 bpm, fading, on the visualiser's bars' frequencies.
	/// </summary>
	static AudioClip tune () {
		float[] samples = new float[8000 * 8];
		for (int i = 0; i < samples.Length; i++) {
			double t = i / 8000.0, f = 312.5 * (1 + (int)(t * 2) % 8);
			samples [i] = (float)(Math.Sin (2 * Math.PI * f * t) * (1 - t * 2 % 1));
		}
		return new AudioClip (samples, 8000);
	}

	static GameObject ship (int index, GameObject score, GameObject particle) {
		GameObject o = solid (colours [index], colours [index]);
		ShipScript ship = o.AddComponent<ShipScript> ();
		ship.index = index;
		ship.rotationSpeed = 180;
		ship.score = score;
		ship.deathParticle = ship.obstacleFeedback = ship.musicFeedback = particle;
		ship.thing = make ("Thing", o.transform);
		ship.thing.SetActive (false);
		ship.wing = make ("Wing", o.transform);
		ship.tail = make ("Tail", o.transform);
		ship.core = make ("Core", o.transform);
		ship.core.AddComponent<Renderer> ().material = material (Color.white);
		ship.core.AddComponent<CoreUVController> ();
		o.AddComponent<ThingRotate> ().objects = new[] { ship.thing.transform, ship.wing.transform };
		return Engine.prefab (o);
	}

	static PowerUpPooling pickups (Transform parent, string tag) {
		PowerUpPooling pool = make (tag, parent).AddComponent<PowerUpPooling> ();
		pool.prefabs = new[] { Engine.prefab (solid (tag, tag)) };
		pool.radius = Radius;
		return pool;
	}

	static void main () {
		Manager manager = make ("Manager").AddComponent<Manager> ();
		GameObject[] obstacleKinds = colours.Select (c => Engine.prefab (solid (c, c))).ToArray ();

		// The leader flies the path ahead and leaves the obstacles, pickups and tunnel on it.
		GameObject leader = make ("Leader");
		leader.AddComponent<Rigidbody> ();
		RandomMoves moves = leader.AddComponent<RandomMoves> ();
		moves.g = leader.transform;
		RandomMovement lead = leader.AddComponent<RandomMovement> ();
		lead.script = moves;
		lead.speed = Speed;

		Obstacles obstacles = make ("Obstacles", leader.transform).AddComponent<Obstacles> ();
		obstacles.bpm = 120;
		obstacles.minTimeForNextLife = 10;
		obstacles.maxTimeForNextLife = 20;
		obstacles.minTimeForNextMusic = 8;
		obstacles.maxTimeForNextMusic = 15;
		obstacles.pool = obstacles.gameObject.AddComponent<ObstaclePooling> ();
		obstacles.pool.prefabs = obstacleKinds;
		obstacles.pool.radius = Radius;
		obstacles.life = pickups (leader.transform, "Power_Up");
		obstacles.music = pickups (leader.transform, "Music");
		obstacles.music.music = obstacles.music.gameObject.AddComponent<MusicController> ();
		obstacles.music.music.obstacles = obstacles;
		make ("Ship pickups", leader.transform, lane (0)).AddComponent<PowerUps> ().ships = new[] { Engine.prefab (solid ("Ship pickup", "Player")) };

		AudioVisualizer visualizer = make ("Visualizer", leader.transform).AddComponent<AudioVisualizer> ();
		visualizer.obs = obstacles;
		visualizer.cylinder = Engine.prefab (make ("Tunnel segment", null, default (Vector3), "Fundo"));
		// R, G, B, RG, RB, GB, RGB, and the default last.
		visualizer.laneMaterials = new[] { new Color (1, 0, 0), new Color (0, 1, 0), new Color (0, 0, 1), new Color (1, 1, 0), new Color (1, 0, 1), new Color (0, 1, 1), new Color (1, 1, 1), new Color (0, 0, 0) }.Select (c => material (c)).ToArray ();
		BARController[][] rows = Enumerable.Range (0, 2).Select (r => Enumerable.Range (0, 8).Select (i => {
			GameObject bar = make ("Bar", visualizer.transform, new Vector3 (i - 4, r * 2, 0));
			bar.AddComponent<Animation> ();
			bar.AddComponent<Renderer> ().material = visualizer.laneMaterials [7];
			return bar.AddComponent<BARController> ();
		}).ToArray ()).ToArray ();
		visualizer.bar = rows [0];
		visualizer.bar2 = rows [1];

		// Spawn points beside the start of the path, and one skipped child.
		Spawner spawner = make ("Spawner", null, new Vector3 (0, 40, 60)).AddComponent<Spawner> ();
		spawner.obstacles = obstacleKinds;
		for (int l = 0; l < 6; l++)
			make ("Spawn point", spawner.transform, lane (l));
		make ("Marker", spawner.transform, default (Vector3), "Player");

		// The player's rig replays the leader's path.
		GameObject rig = make ("Player rig");
		rig.AddComponent<Rigidbody> ();
		RandomMovement follow = rig.AddComponent<RandomMovement> ();
		follow.id = 1;
		follow.script = moves;
		follow.speed = Speed;
		GameObject rotate = make ("Rotate", rig.transform);
		MoveRotate move = rotate.AddComponent<MoveRotate> ();
		ShipsControllerScript controller = make ("Ships", rotate.transform).AddComponent<ShipsControllerScript> ();
		follow.controller = controller;
		controller.moveRotate = move;
		controller.shipPosition = new[] { 0, 1, -1 }.Select (l => {
			GameObject slot = make ("Slot", rotate.transform, lane (l));
			slot.AddComponent<Animator> ();
			return slot.AddComponent<ShipPositionScript> ();
		}).ToArray ();
		GameObject score = make ("Score popup");
		score.AddComponent<TextMesh> ();
		score.AddComponent<ScoreBehaviour> ();
		Engine.prefab (score);
		GameObject particle = make ("Feedback particles");
		particle.AddComponent<ParticleSystem> ();
		particle.SetActive (false);
		Engine.prefab (particle);
		controller.prefabs = Enumerable.Range (0, 3).Select (i => ship (i, score, particle)).ToArray ();
		manager.lane = make ("Lane", rotate.transform, lane (0)).AddComponent<LaneController> ();

		AudioClip music = tune ();
		GameObject cam = make ("Main Camera", rig.transform, new Vector3 (0, 0, -20), "MainCamera");
		cam.AddComponent<Camera> ();
		visualizer.aSource = cam.AddComponent<AudioSource> ();
		visualizer.aSource.clip = music;
		visualizer.aSource.Play ();
		GrayscaleEffect grayscale = cam.AddComponent<GrayscaleEffect> ();
		grayscale.textureRamp = new Texture ();
		grayscale.shader = new Shader ();
		cam.AddComponent<SepiaToneEffect> ().shader = new Shader ();
		ColorCorrectionEffect correction = cam.AddComponent<ColorCorrectionEffect> ();
		correction.textureRamp = grayscale.textureRamp;
		correction.shader = new Shader ();
		cam.AddComponent<TwirlEffect> ().shader = new Shader ();
		cam.AddComponent<VortexEffect> ().shader = new Shader ();

		// The interface: steering halves, buttons, hints, the pause menu and the adverts.
		Camera ui = interfaceCamera ();
		Transform u = ui.transform;
		TouchScript touch = touchScript (ui);
		touch.move = move;
		touch.controller = controller;
		controller.interfaceCam = ui;
		button ("Left", u, 200, 240, 400, 480, 50);
		button ("Right", u, 600, 240, 400, 480, 50);
		button ("SwapLeft", u, 100, 50);
		button ("SwapRight", u, 700, 50);
		button ("Pause", u, 700, 430);
		button ("Finish", u, 100, 430);
		Renderer[] hints = new[] { "Left hint", "Swap hint", "Right hint" }.Select (n => {
			Renderer r = make (n, u).AddComponent<Renderer> ();
			r.material = material (Color.white, "_TintColor");
			return r;
		}).ToArray ();
		touch.touch_left = hints [0];
		touch.touch_middle = hints [1];
		touch.touch_right = hints [2];
		move.instructionsToRotate = make ("Rotate instructions", u);
		controller.instructionsToSwap = make ("Swap instructions", u);
		controller.instructionsToSwap.SetActive (false);
		controller.lifeFeedback = colours.Select (c => {
			Animation a = make (c + " life feedback", u).AddComponent<Animation> ();
			a ["Feedback"].length = 0.5f;
			return a;
		}).ToArray ();
		GameObject pause = make ("Pause menu", u);
		string[] names = { "Pause", "Restart", "Leaderboards", "Options", "sair" };
		for (int i = 0; i < names.Length; i++)
			button (names [i], pause.transform, 400, 400 - 70 * i, 200, 60, 5);
		make ("Particles", pause.transform).AddComponent<ParticleSystem> ().gameObject.AddComponent<UnscaledTimeParticle> ();
		pause.SetActive (false);
		Ads ads = make ("Ads").AddComponent<Ads> ();
		ads.ads = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			ads.ads [i] = make ("Advert", u);
			button ("Ad", ads.ads [i].transform, 400, 240, 800, 480, 2);
			ads.ads [i].SetActive (false);
		}
		GameObject background = make ("Background");
		background.AddComponent<MeshFilter> ();
		Tiling tiling = background.AddComponent<Tiling> ();
		tiling.offset = new Vector2 (4, 4);

		manager.controller = controller;
		manager.obstacles = obstacles;
		manager.visualizer = visualizer;
		manager.scoreText = make ("Score", u, new Vector3 (400, 460, 20)).AddComponent<TextMesh> ();
		manager.pauseMenu = pause;
		manager.lifeSound = manager.gameObject.AddComponent<AudioSource> ();
		manager.lifeSound.clip = music;
		manager.skybox = material (new Color (0, 0, 0.2f));
		manager.shipColors = new[] { new Color (0.5f, 0.9f, 1), new Color (1, 0.4f, 0.8f), new Color (0.6f, 1, 0.2f) };
	}
}
