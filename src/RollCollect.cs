/*
 * When the character enters this trigger, it passes startRolling to Character.CanRoll and hides
 * itself; it is registered without per-frame updates.
 */
using UnityEngine;

public class RollCollect : UpdateableBase
{
	public bool startRolling;
	void Start () 
	{
        myUpdate = UpdateTypeUDB.none;
        isLevelItem = true; 
		Init ();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == Character.inst.gameObject)
		{			
			Character.inst.CanRoll(startRolling);
			Collected();
		}
	}

    public void Collected()
    {
        gameObject.SetActive(false);
    }
}
