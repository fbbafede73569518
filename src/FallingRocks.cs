/*
 * Holds a rock kinematic until the character is within 10 units horizontally, then hands it to
 * physics; it stays dynamic until Init runs again.
 */
using UnityEngine;
using com.draritec.lib;

public class FallingRocks : UpdateableBase {

	// Use this for initialization
	void Start () {
		isLevelItem = true;
		Init();
	}
	
	public override void Init ()
	{
		base.Init();
		rigidbody2D.isKinematic = true;
	}
	
	public override void DoUpdate ()
	{
		base.DoUpdate ();
		if(Mathf.Abs(Character.inst.rigidbody2D.position.x - rigidbody2D.position.x) < 10f && rigidbody2D.isKinematic){
			rigidbody2D.isKinematic = false;
		}
	}
}
