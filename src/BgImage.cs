/*
 * Pairs two background tiles that leapfrog each other as the camera moves, so the background
 * appears endless horizontally, and steps this tile vertically to stay within reach of the camera.
 */
using UnityEngine;

public class BgImage : MonoBehaviour {
	
	public BgImage OtherImage;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Horizontal checks use this tile's rendered centre, so the partner tile is moved as soon
		// as the camera passes the middle of this one.
		float xCenter = transform.renderer.bounds.center.x;
		
		//	Check if we need to move the background right
		if (CamScript.inst.camera.transform.position.x > xCenter) {
			//move right
			OtherImage.gameObject.transform.position = transform.renderer.bounds.center + new Vector3(transform.renderer.bounds.size.x, 0, 0);
		}

		// Check if we need to move the background left
		if (CamScript.inst.camera.transform.position.x < xCenter)
		{
			// Only moves the partner left when it currently lies to the right, so a tile already
			// on the left is left in place.
			if (OtherImage.transform.position.x > transform.position.x)
			{
				//move left
				OtherImage.gameObject.transform.position = transform.renderer.bounds.center - new Vector3(transform.renderer.bounds.size.x, 0, 0);
			}
		}


		//	Check if we need to move the background down
		if (CamScript.inst.camera.transform.position.y < transform.position.y - renderer.bounds.extents.y / 2) {
			//move down
			Vector3 pos = transform.position;
			// The vertical band is a quarter of the tile height either side of its position;
			// leaving it moves the tile 3 units per frame until the camera is back inside.
			pos.y -= 3;
			transform.position = pos;
		}

		//	Check if we need to move the background up
		if (CamScript.inst.camera.transform.position.y > transform.position.y + renderer.bounds.extents.y / 2) {
			//move up
			Vector3 pos = transform.position;
			pos.y += 3;
			transform.position = pos;
		}
	}
}
