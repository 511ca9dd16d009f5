/*
 * On start, gives each child spawn point not tagged Player a random obstacle, with about a 70%
 * chance per point.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{

	public GameObject[] obstacles;
	// Use this for initialization
	void Start ()
		{
		for(int i =0; i<transform.childCount; i++){
			if(transform.GetChild (i).tag=="Player")
				continue;
				
			if(Random.value>0.3f){
				GameObject nextObstacle = obstacles[Random.Range(0, obstacles.Length)];
				Instantiate(nextObstacle, transform.GetChild(i).position, nextObstacle.transform.rotation);
					}
				}
	
		}
	

}
