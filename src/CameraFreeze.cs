/*
 * Trigger that ends a level on first contact: removes itself, freezes the camera, stops the player
 * and sweeper, then starts the level ending.
 */
using UnityEngine;

public class CameraFreeze : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Destroy(gameObject);
		CamScript.inst.Freeze();
		Character.inst.StopControl();
		Sweeper.inst.StopFollowing();
		Game.inst.StartEndLevel();
	}

}
