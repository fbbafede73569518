/*
 * Turns a player collision into a lost life. The callback only sets a flag; the next DoUpdate
 * calls CharacterLoseLife(false) once and clears the flag, so many contacts before an update cost
 * one call.
 */
using UnityEngine;

public class DeadZone : UpdateableBase {
	private GameObject lightening1;
	private GameObject lightening2;
	private bool characterHitDeadZone;
	

	// Use this for initialization
	void Start () {
		myUpdate = UpdateTypeUDB.normalUD;
		Init();
	}

	public override void Init() {
		isLevelItem = true;
		base.Init();
	}
	
	public override void DoUpdate () {
		if(characterHitDeadZone){
			Game.inst.CharacterLoseLife(false);
		}
		characterHitDeadZone = false;
	}

	private void OnCollisionEnter2D(Collision2D col){
		if(col.gameObject == Character.inst.gameObject){
			characterHitDeadZone = true;
		}
	}
}
