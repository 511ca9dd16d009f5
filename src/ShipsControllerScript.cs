/*
 * Manages the player's ships, each held as the target of a ShipPositionScript slot, with actives
 * counting the occupied slots. addShip instantiates a prefab, picks its slot, parents it here and
 * records its prefab index in shipsOrder; removeShip compacts the slots and ends the game through
 * Manager when none remain. swapLeft and swapRight rotate ships among the occupied slots.
 * FixedUpdate banks every occupied slot's ship from side input plus the curve rotation that setRot
 * sets and Update eases. posSwitched records that removeShip swapped slot objects 1 and 2, which
 * addShip undoes before placing a third ship.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipsControllerScript : MonoBehaviour
{

        public GameObject[] prefabs;

        public Animation[] lifeFeedback;

	public ShipPositionScript[] shipPosition;

	public MoveRotate moveRotate;
	public float tilt = 3;

	public Camera interfaceCam;

	public float rotation = 0;
	public float currentRot;
	public Vector3 axis;

	public Transform CameraRorationHelper;

	public GameObject instructionsToSwap;
	/// <summary>
	/// Slots 0 to actives-1 hold ships; also the shipsOrder index written by the next addShip.
	/// </summary>
	private int actives = 0;


	/// <summary>
	/// Prefab index of the ship in each slot, -1 when empty.
	/// </summary>
	private int[] shipsOrder = {-1, -1, -1};
	/// <summary>
	/// When true, the next non-first addShip takes the color after slot 0's ship instead of a
	/// random unused one.
	/// </summary>
	private bool isSecond = true;
	private bool posSwitched = false;


	/// <summary>
	/// Counts every swap call; instructToSwap stops waiting once it reaches 2.
	/// </summary>
	private int swaps;

	private static Dictionary<string, int> gb;

	// Use this for initialization
	void Start ()
		{
		addShip (true);
		}
	
	// Update is called once per frame
	void Update ()
		{
		if (actives == 0)
				return;
		// Eases the banking toward the rotation that the path's curve asked for.
		currentRot = Mathf.Lerp (currentRot, rotation, Time.deltaTime * 2);
		}

	public void swapLeft ()
		{
		invokeSwapBonus ();

		// Rotates targets left within the occupied slots: three ships A, B, C become B, C, A, and
		// slots past actives are cleared.
		GameObject leftTemp = shipPosition [0].target;
		for (int i = 0; i < shipPosition.Length; i++) {
			shipPosition [i].switched = true;
			if (i < actives - 1) {
				shipPosition [i].target = shipPosition [i + 1].target;
			} else if (i == actives - 1) {
				shipPosition [i].target = leftTemp;

			} else {
				shipPosition [i].target = null;
			}

		}
	}

	public void swapRight ()
		{
		invokeSwapBonus ();

		// Mirror of swapLeft: A, B, C becomes C, A, B.
		GameObject rightTemp = shipPosition [actives - 1].target;
		for (int i = shipPosition.Length - 1; i > -1; i--) {
			shipPosition [i].switched = true;
			if (i == 0) {
				shipPosition [i].target = rightTemp;

			} else if (i <= actives - 1) {
				shipPosition [i].target = shipPosition [i - 1].target;

			} else {
				shipPosition [i].target = null;
			}
		}
		}

	private void invokeSwapBonus ()
	{
		swaps++;

		// Every swap is counted, but the bonus is requested only with more than one ship.
		if (actives > 1)
			Manager.manager.invokeSwapBonus ();
	}

	private IEnumerator instructToSwap(){

		float time = 0f;
		// Each poll waits half a second but adds 0.05, so the limit of 6 ends the wait after 120
		// polls, about a minute, unless two swaps come first.
		while (swaps < 2 && time < 6) {
			yield return new WaitForSeconds (0.5f);
			time += 0.05f;
						}

		if (instructionsToSwap != null) {
			Destroy (instructionsToSwap);
				}
	}

	public void setRot (float rot, Vector3 a, float speed)
		{
		// Restarts the eased banking from zero toward half the requested angle around axis.
		currentRot = 0;
		rotation = rot / 2;
		axis = a;
		}

	public void resetRot ()
		{
		rotation = 0;
		}

	void FixedUpdate ()
		{

		if (Input.GetKey (KeyCode.Q)) {
			addShip(false);
						}

		for (int i = 0; i < shipPosition.Length; i++) {
			if (shipPosition [i].target != null) {
				// Replaces each ship's local rotation every physics step with a sideways tilt
				// proportional to side input, combined with the eased curve rotation.
				shipPosition [i].target.transform.localRotation = Quaternion.AngleAxis(moveRotate.getSideInput() * -tilt, Vector3.forward) * Quaternion.AngleAxis (currentRot, axis);
			}

			}

		}

	public void addShip (bool first=false)
		{
		// Kept only for the first ship; the other branches overwrite it.
		int choice = Random.Range (0, prefabs.Length);

		if (!first) {
						if (isSecond) {
								isSecond = false;
								// Takes the prefab index after the first ship's, wrapping 2 back
								// to 0.
								choice = (shipsOrder [0] + 1) % 3;
								if(instructionsToSwap!=null){
									instructionsToSwap.SetActive(true);
									StartCoroutine("instructToSwap");
									}
								} else {


								choice = -1;

								if (actives == 3) {
										return;
								}

								List<int> available = new List <int> ();

								for (int i = 0; i < prefabs.Length; i++) {
										available.Add (i);
								}

								int randomNumber;
								// Draws candidates at random without replacement and accepts the
								// first whose tag matches no active ship; with actives at 0 the
								// inner loop never runs, so nothing is accepted.
								for (int i = 0; i < prefabs.Length; i++) {
										randomNumber = Random.Range (0, available.Count);
										for (int j = 0; j < actives; j++) {
												if (prefabs [available [randomNumber]].tag == shipPosition [j].target.tag)
														break;
												if (j == actives - 1) {
														choice = available [randomNumber];
												}
										}
										available.RemoveAt (randomNumber);
										if (choice != -1)
												break;
								}

								// Every prefab color is already present.
								if (choice == -1) {
										return;
								}
						}


			// Assumes lifeFeedback is indexed like prefabs.
			lifeFeedback[choice].Play();
			Manager.manager.skyboxFeedback(choice);

		} 

		shipsOrder [actives] = choice;
		int chosenPos = actives;



		// Placing a third ship: it goes to slot 1 when slot 0's tag comes just before its tag in
		// the cycle Ice, Pink, Lime, otherwise to slot 2. If posSwitched, slot objects 1 and 2 are
		// first swapped back; when the new ship takes slot 1 without that swap, slot 1's ship
		// moves to slot 2 to free it.
		if (actives == 2) {
			switch (prefabs[choice].tag) {
			case "Pink":
				if (shipPosition[0].target.tag == "Ice")
				{
					if(posSwitched)
					{
						posSwitched = false;
						switchPositions(1, 2);
					}
					else
						shipPosition[2].target = shipPosition[1].target;
						
					chosenPos = 1;

				}
				else
				{
					if(posSwitched)
					{
						posSwitched = false;
					switchPositions(1, 2);
					shipPosition[1].target = shipPosition[2].target;
					chosenPos = 2;
					}
				}
				break;
			case "Lime":
				if (shipPosition[0].target.tag == "Pink")
				{
					if(posSwitched)
					{
						posSwitched = false;
						switchPositions(1, 2);
					}
					else
						shipPosition[2].target = shipPosition[1].target;

					chosenPos = 1;
				}
				else
				{
					if(posSwitched)
					{
						posSwitched = false;
						switchPositions(1, 2);
						shipPosition[1].target = shipPosition[2].target;
						chosenPos = 2;
					}
				}
				break;
			case "Ice":
				if (shipPosition[0].target.tag == "Lime")
				{
					if(posSwitched)
					{
						posSwitched = false;
						switchPositions(1, 2);
					}
					else
						shipPosition[2].target = shipPosition[1].target;
					
					chosenPos = 1;
				}
				else
				{
					if(posSwitched)
					{
						posSwitched = false;
						switchPositions(1, 2);
						shipPosition[1].target = shipPosition[2].target;
						chosenPos = 2;
					}
				}
				break;
			}
			}


			// The second ship spawns 10 units to the right, any other ship 10 units to the left.
			Vector3 pos = transform.position + transform.right * (actives == 1 ? 10 : -10);
			GameObject tar = Instantiate (prefabs[choice], pos, prefabs[choice].transform.rotation * this.transform.rotation) as GameObject;

						shipPosition[chosenPos].target = tar;

			shipPosition[chosenPos].switched = true;

						// ShipScript may sit on the prefab root or on its first child.
						if(tar.GetComponent<ShipScript>()==null){
							tar.transform.GetChild (0).GetComponent<ShipScript>().controllerScript = this;
						}
						else{
							tar.GetComponent<ShipScript>().controllerScript = this;
						}

		// Parenting makes the ship follow this controller's transform.
		tar.transform.parent = this.gameObject.transform;
						actives++;
		

				}

	public void setIsSecond ()
		{
			isSecond = true;
		}


	public void removeShip (string tag)
		{
			// Decrementing first makes actives index the vacated last slot.
			actives--;


		if (actives == 0) {
			Manager.manager.endGame();
		}

		// Example: with three ships and slot 0's ship destroyed, actives becomes 2 and the ship in
		// slot 2 moves into slot 0.
		for (int i = 0; i < actives; i++) {
			if (shipPosition [i].target == null || shipPosition [i].target.tag == tag) {
				switch (i) {
				case 0:
					shipPosition [i].target = shipPosition [actives].target;
					shipPosition [actives].target = null;
					shipPosition [i].switched = true;


					shipsOrder [i] = shipsOrder [actives];
					shipsOrder [actives] = -1;
					break;
				case 1:
					// Swaps slot objects rather than targets, so the surviving ship's slot moves
					// from index 2 to index 1, inside the loop's range.
					switchPositions (1, 2);
					posSwitched=true;
					break;
							}
				}
		}
	}




	private void switchPositions(int i1, int i2){
		ShipPositionScript aux = shipPosition [i1];
		shipPosition [i1] = shipPosition [i2];
		shipPosition [i2] = aux;

	}

	public int getShipIndex (int pos)
		{
		return shipPosition [pos].getShipIndex ();
		}

	public int getActives ()
		{
		return actives;
		}

	public int[] getShipOrder ()
		{
		// Returns the live array, so callers see later changes.
		return shipsOrder;
		}

	public int getShipPos (int color)
		{
		// Falls back to slot 0 when no active ship has that color.
		for (int i=0; i<actives;i++) {
			if(shipPosition[i].getShipIndex() == color)
			return i;
						}
		return 0;
		}

	public int getLane (int color)
		{
		int p = getShipPos (color);

		// Slot offsets are 0 for slot 0, +1 for slot 1 and -1 for slot 2. Example: lane 0 with
		// slot 2 gives -1, and (-1+6)%6 = 5.
		int lane = moveRotate.getLane () + (p==2 ? -1 : p);
		

		return (lane+6) % 6;
		}

	void ShowAds ()
	{
		Ads.getInstance().show();
	}
}
