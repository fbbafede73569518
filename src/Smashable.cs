/*
 * A level item that hides itself, through the base Collected, 0.2 seconds after any collision.
 */
using UnityEngine;

public class Smashable : UpdateableBase
{
	
	
	void Start () 
	{
        isLevelItem = true;
        Init();
    }


    public override void Init()
    {
        base.Init();
    }
	
	
	void Update () 
	{
	}

    void OnCollisionEnter2D(Collision2D collider)
    {
        Invoke("SmashItUp", 0.2f);            
    }

    void SmashItUp()
    {
        Collected();
    }
}
