/*
 * Spawns one item per beat after a start delay. It puts out a music pickup when that is allowed,
 * otherwise a queued or timed life, otherwise an obstacle shaped by the current difficulty.
 * Difficulty rises with score plus elapsed time, and the beat speeds up every minute. Nothing
 * spawns until the ship colour is read one second after start. Every beat that spawns something is
 * reported to the lane object.
 */
using UnityEngine;
using System.Collections;

public class Obstacles : MonoBehaviour {

	public ObstaclePooling pool;
	public PowerUpPooling life;
	public PowerUpPooling music;
	public float minTimeForNextLife;
	public float maxTimeForNextLife;
	public float minTimeForNextMusic;
	public float maxTimeForNextMusic;
	public float startDelay;
	public int bpm;
	int color;

	float timeFromStart;

	int difficulty;

	bool canLife;
	bool lifeToSecondShip;

	void Start ()
	{
		Invoke ("getShipColor", 1);
		color = -1;
		canLife = false;
		StartCoroutine ("calculateProgress");
		StartCoroutine ("Spawn");
		Invoke ("increaseBpm",60);
		
	}


	void increaseBpm(){
		// For example, 120 bpm gives a beat every 0.5 s, and 125 bpm gives one every 0.48 s.
		bpm+=5;
		Invoke ("increaseBpm", 60);
	}

	IEnumerator calculateProgress(){
		yield return new WaitForSeconds (3);
		timeFromStart = Time.time; //no se cuenta el tiempo antes de lanzar
		while(true){
			// Progress counts 30 per second plus the score. Each check raises difficulty by at
			// most one step, except that passing 5000 jumps straight to 4 and ends the loop.
			float progress = Manager.manager.getScore ()+ (Time.time-timeFromStart)*30;
			if(progress>5000){ //caos
				difficulty = 4;
				break;
			}else if(progress>2000&&difficulty==2){ //doble
				difficulty = 3;
			}else if(progress>1000&&difficulty==1){ //doble
				difficulty = 2;
				// Queues one life when level 2 is reached.
				lifeToSecondShip = true;
			}else if(progress>400&&difficulty==0){ //simple
				difficulty = 1;
			}
			yield return new WaitForSeconds(1);
		}
	}

	void getShipColor(){
		color = Manager.manager.controller.getShipIndex (0);
	}

	void setCanLife(){
		canLife = true;
	}

	public int getDifficulty(){
		return difficulty;
	}

	public void respawnLife(){
		// Drops any pending timer, so canLife is only set again after the queued life spawns.
		CancelInvoke ("setCanLife");
		lifeToSecondShip = true;
	}

	public IEnumerator Spawn()
	{
		yield return new WaitForSeconds (startDelay);

		while (true) {
			yield return new WaitForSeconds (60f/bpm);
			if(color!=-1){
				if (music.music.canPutMusic ()) {
					music.Spawn ();
				} else if (lifeToSecondShip) {
					life.Spawn ();
					lifeToSecondShip = false;
					// Since canLife starts false, timed lives begin only 20 s after a queued life
					// has spawned.
					Invoke ("setCanLife", 20);
				} else if (canLife) {
					life.Spawn ();
					canLife = false;
					Invoke ("setCanLife", Random.Range (minTimeForNextLife, maxTimeForNextLife));
				} else {
					// Cases 0 to 2 pass the ship colour, and cases 3 and 4 do not.
					switch (difficulty) {
					case 0:
						pool.chooseObstacle (.2f, color, 1); //simple
						break;
					case 1:
						pool.chooseObstacle (.3f, color, 2);
						break;
					case 2:
						pool.chooseObstacle (.3f, color, 2); //doble
						break;
					case 3:
						pool.chooseObstacle (.2f); // doble-Aleatorio
						break;
					case 4:
						pool.chooseObstacle (.4f); // caos-Aleatorio
						break;
					}
				}

				Manager.manager.lane.beated ();
			}
		}
	
	}

	public void destroy(){
		pool.erase ();
		music.erase ();
		life.erase ();
		StopAllCoroutines ();
		Destroy (this);
	}
}
