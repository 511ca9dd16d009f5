/*
 * Spins two transforms about their local z axis at per-object rates set through setSpeed. Rates of
 * magnitude 5 or less leave the object still.
 */
using UnityEngine;

public class ThingRotate : MonoBehaviour {

   public Transform[] objects;
   public float[] degrees_per_second = new float[2] {90f, 0f};

	void FixedUpdate () {
	   for (int x = 0; x < 2; ++x)
	   {
      if (Mathf.Abs(degrees_per_second[x]) > 5)
      {
         objects[x].Rotate(Vector3.forward, degrees_per_second[x] * Time.deltaTime);
   	   }
	   }
	}

	public void setSpeed(float newSpeed, int index)
	{
	   // Index 0 or 1 selects which object's rate changes.
	   degrees_per_second[index] = newSpeed;
	}
}
