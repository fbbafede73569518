/*
 * Drives a fist that closes repeatedly while the character is near, and damages the character
 * during short windows. DoUpdate schedules StartThumping after 0.5 s. StartThumping closes the
 * fist and schedules AllowThump 1 s later, which clears calltoThump so the next nearby DoUpdate
 * schedules another thump. ShakeTheWorld opens a 0.3 s damage window, and contact counts until 1 s
 * after the character leaves.
 */
using UnityEngine;
using com.draritec.lib;

public class Fist : UpdateableBase {

	private bool calltoThump;
	private bool canDamage;
	private bool isFistTouching;
	
	public static Fist inst;

	void Start () {
		if (inst == null) {
			inst = this;
		}

		isLevelItem = false;
		Init();
		calltoThump = false;
		GetComponent<Animator>().SetBool("close", false);
	}
	
	void Update () {}

	public override void Init ()
	{
		base.Init();
		
		calltoThump = false;
		canDamage = false;
		isFistTouching = false;
		
		Delays.Forget(StartThumping);
		
		GetComponent<Animator>().SetBool("close", false);
		
		Delays.Forget(AllowThump);
		GetComponent<Animator>().Play("waiting");
	}
	
	public override void DoUpdate ()
	{
		base.DoUpdate ();
		// There is no absolute value, so every character position left of the fist counts as near.
		// With the fist at x 100, a character at 95 triggers (-5 < 10) and one at 115 does not.
		if(Character.inst.rigidbody2D.transform.position.x - gameObject.transform.position.x < 10f){
			if(!calltoThump){
						
				Delays.Invoke(StartThumping, 0.5f);

				calltoThump = true;
			}
			
		}else{
			GetComponent<Animator>().SetBool("close", false);
			if(calltoThump){
				Delays.Forget(StartThumping);
				calltoThump = false;
			}
		}
		
		// CharacterLoseLife is called on each DoUpdate while both flags hold, not once per window.
		if(isFistTouching && canDamage){
			Game.inst.CharacterLoseLife(true);
		}
	}

	private void StartThumping(){
		GetComponent<Animator>().SetBool("SnailCaught", false);
		GetComponent<Animator>().SetBool("close", true);

		Delays.Invoke(AllowThump, 1f);
	}
	
	private void AllowThump(){
		calltoThump = false;
	}
	
	public override void DoPause ()
	{
		base.DoPause ();
		gameObject.GetComponent<Animator>().speed = 0f;
	}
	
	public override void DoResume ()
	{
		base.DoResume ();
		gameObject.GetComponent<Animator>().speed = 1f;
	}
	
	/// <summary>
	/// Cancels pending callbacks so that none fire after the fist is disposed.
	/// </summary>
	public override void Dispose ()
	{
		Delays.Forget(StartThumping);
		Delays.Forget(AllowThump);
		base.Dispose ();
	}
	
	public void ShakeTheWorld(){

		if(ScreenNavigator.inst.currentScreen != ScreenNavigator.inst.startScreen){
			AudioController.Play("ChefHit");
			AudioController.Play("chefLaugh");
		}

		CamScript.inst.Shake();
		canDamage = true;
		Delays.Invoke(DisableDamage, 0.3f);
	}
	
	public void DisableDamage(){
		canDamage = false;
	}
	
	void OnCollisionEnter2D(Collision2D coll){

		if(coll.gameObject == Character.inst.gameObject){
			// Re-entering cancels the pending clear, so the contact flag stays on.
			Delays.Forget(StopFistTouch);
			isFistTouching = true;
		}
	}
	
	void OnCollisionExit2D(Collision2D coll){

		if(coll.gameObject == Character.inst.gameObject){
			Delays.Invoke(StopFistTouch, 1f, true);
		}
	}
	
	void StopFistTouch(){
		isFistTouching = false;
	}

	public void SetOrderIdle(){
		GetComponent<SpriteRenderer>().sortingOrder = -1;
	}

	public void SetOrderThump(){
		GetComponent<SpriteRenderer>().sortingOrder = 4;
	}

	public void PlaySnailSquish(){
		canDamage = false;
		GetComponent<Animator>().SetBool("SnailCaught", true);
		Delays.Invoke(StopSnailCaughtAnimation, 2f);
	}

	public void StopSnailCaughtAnimation(){
		canDamage = false;
		GetComponent<Animator>().SetBool("SnailCaught", false);
	}

}
