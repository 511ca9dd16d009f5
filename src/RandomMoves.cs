/*
 * Makes random camera sway steps and keeps them in FIFO queues so callers can create, peek at (id
 * 2) or consume them in order; rotateCamera plays a step by swinging the transform around a point
 * 25 units ahead of g and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomMoves : MonoBehaviour {

	private Queue<Vector3> timeRotAxis = new Queue<Vector3>();
	private Queue<float> waitTime = new Queue<float>();
	private Queue<Vector3> finalPositions = new Queue<Vector3>();
	public float rotateTime;
	public float nextRotation;
	public int ax;
	private float maxRot;
	public float initMaxRot = 10f;
	public float finalMaxRot = 40f;
	public float timeToFinalRot = 120f;
	public Transform g;

	// Use this for initialization
	void Start () {
		maxRot = initMaxRot;
	}
	
	public Vector3 nextCurve(int id)
	{
		if(id == 1)
		{
			return Dequeue();
		}
		else if(id == 2)
		{
			return timeRotAxis.Peek();
		}
		else
		{
			nextRotation = Random.Range(-maxRot, maxRot);
			ax = Random.Range (0, 2);
			rotateTime = Random.value * 5f + 1f;
			// Packs the duration in x (1 to 6 seconds), the angle in y and the axis flag (0 or 1)
			// in z.
			Vector3 tRA = new Vector3(rotateTime, nextRotation, ax);
			timeRotAxis.Enqueue(tRA);
			return tRA;
		}
	}

	IEnumerator rotateCamera (Vector3 tRA)
	{	
		if(tRA.z == 1f)
		{
			int signal = (int)(tRA.y/Mathf.Abs(tRA.y));
			yield return StartCoroutine(rotate(signal));
			// Each rotate call lasts at least one second, so subtracting 2 keeps the whole step
			// close to tRA.x.
			yield return new WaitForSeconds(tRA.x - 2f);
			yield return StartCoroutine(rotate(-signal));
		}
		yield return null;
	}

	IEnumerator rotate(int signal)
	{	
		float t = 0f;
		float time = 1f;
		do {	
			transform.RotateAround(g.position + 25f * g.forward, g.up, 0.2f * signal);
			t += 0.01f;
			yield return new WaitForSeconds(0.01f);
		}while (t<time);
	}

	Vector3 Dequeue()
	{
		return timeRotAxis.Dequeue ();
	}

	public float nextWait(int id)
	{
		float nW;
		if(id == 0)
		{
			// Uses rotateTime from the latest generated curve, so the wait outlasts that rotation
			// by one to two seconds.
			nW = Random.Range (1f, 2f) + rotateTime;
			waitTime.Enqueue (nW);
			return nW;
		}
		else if(id == 2)
		{
			return waitTime.Peek ();
		}
		else
			return waitTime.Dequeue ();
	}

	public void setPosition(Vector3 rot)
	{
		finalPositions.Enqueue (rot);
	}

	public Vector3 getPosition(int id)
	{
		if(id == 2)
			return finalPositions.Peek ();
		else
			return finalPositions.Dequeue ();
	}

}
