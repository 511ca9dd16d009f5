using UnityEngine;

/// <summary>
/// Keeps the score and the multipliers, and runs slow motion, the pause menu and the end of the game.
/// </summary>
public class Manager : MonoBehaviour {

	public static Manager manager;

	public ShipsControllerScript controller;
	public LaneController lane;
	public Obstacles obstacles;
	public AudioVisualizer visualizer;
	public TextMesh scoreText;
	public GameObject pauseMenu;
	public AudioSource lifeSound;
	public Material skybox;
	/// <summary>
	/// The skybox tint for each ship colour, in the order of the ship prefabs.
	/// </summary>
	public Color[] shipColors;

	int points;
	float distance;
	bool running = true;
	bool[] multiply = new bool[3];
	Color skyColor;

	void Awake () {
		manager = this;
	}

	void Start () {
		skyColor = skybox.color;
	}

	void Update () {
		scoreText.text = getScore ().ToString ();
	}

	public int getScore () {
		return points + (int)distance;
	}

	public void updateDistance (float d) {
		if (running)
			distance += d;
	}

	/// <summary>
	/// One, plus one for each ship colour that won its multiplier and has not lost it since.
	/// </summary>
	int multiplier () {
		int m = 1;
		foreach (bool b in multiply) {
			if (b)
				m++;
		}
		return m;
	}

	public void hit (GameObject obstacle, ShipScript ship, int lane) {
		obstacle.SetActive (false);
		score (10, ship, lane);
	}

	public void hitMusic (int lane, ShipScript ship) {
		score (50, ship, lane);
	}

	void score (int points, ShipScript ship, int lane) {
		ship.lastScore = points * multiplier ();
		this.points += ship.lastScore;
		visualizer.gotObstacle (ship.getIndex (), lane);
	}

	public void gotMultiply (int index) {
		multiply [index] = true;
	}

	/// <summary>
	/// Called when a ship is lost: its lane goes dark and a life comes next.
	/// </summary>
	public void lostMultiply (int index) {
		multiply [index] = false;
		visualizer.gotWrongObstacle (index, controller.getLane (index));
		obstacles.respawnLife ();
	}

	public void invokeSwapBonus () {
		points += 5;
	}

	/// <summary>
	/// Half speed for half a second of game time. It stays above 0.25, where TouchScript takes the game
	/// for paused.
	/// </summary>
	public void callSlowmo () {
		Time.timeScale = 0.5f;
		CancelInvoke ("endSlowmo");
		Invoke ("endSlowmo", 0.5f);
	}

	void endSlowmo () {
		Time.timeScale = 1;
	}

	public void gotLife () {
		lifeSound.Play ();
	}

	public void skyboxFeedback (int choice) {
		skybox.color = shipColors [choice];
		Invoke ("resetSkybox", 0.5f);
	}

	void resetSkybox () {
		skybox.color = skyColor;
	}

	public void pause () {
		bool paused = !pauseMenu.activeSelf;
		Time.timeScale = paused ? 0 : 1;
		pauseMenu.SetActive (paused);
	}

	/// <summary>
	/// Spawning and the distance stop; two seconds later the controller shows an advert or game over.
	/// </summary>
	public void endGame () {
		obstacles.destroy ();
		running = false;
		controller.Invoke ("ShowAds", 2);
	}
}
