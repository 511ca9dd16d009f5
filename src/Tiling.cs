using UnityEngine;
[ExecuteInEditMode]
public class Tiling : MonoBehaviour {
	public Vector2 tilling;
	public Vector2 offset;
	public MeshFilter filter;
	Vector2[] new_uv;
	// Use this for initialization
	void Start () {
		filter = GetComponent<MeshFilter>();
		new_uv = new Vector2[4];
	}
	
	// Update is called once per frame
	void Update () {
		// Expects a four-vertex mesh: tilling is corner 0, and offset reaches the opposite corner
		// 1.
		new_uv[0] = tilling;
		new_uv[3] = tilling + new Vector2(offset.x,0);
		new_uv[2] = tilling + new Vector2(0,offset.y);
		new_uv[1] = tilling + new Vector2(offset.x,offset.y);
		filter.mesh.uv = new_uv;
	}
}
