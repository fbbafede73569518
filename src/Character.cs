/*
 * Drives the player body in a 2D side-scroller. One static instance pushes a Rigidbody2D toward a
 * target horizontal speed set by mode (running, rolling, flying) and a boost timer, turns presses
 * into jumps or flaps, and feeds animator parameters. UpdateLoop is not a Unity message, so all of
 * this runs only when other code calls it. DoInput sets pressedFlag, and the next UpdateLoop reads
 * it and clears it. Floor contact comes from collision callbacks plus two downward raycasts.
 * PlayDieSequence marks the body dead and schedules ResetPos, which restores the start position
 * and returns control after a delay.
 */
using UnityEngine;
using com.draritec.lib;
using System.Collections.Generic;

public class Character : MonoBehaviour {
	/// <summary>
	/// Only the first instance to wake is stored; later instances leave it pointing at the first.
	/// </summary>
	public static Character inst;

	/// <summary>
	/// Base target horizontal speed; rolling and flying double it, and a boost triples the target
	/// outside flying.
	/// </summary>
	private float maxSpeed = 10f;
	private Vector2 _startPos;
	private int _lives;

	public enum CharacterMode { running, flying, rolling };
	public CharacterMode mode;

	private bool isBoosting;
	/// <summary>
	/// True after a loop without a press, so a held or repeated press jumps or flaps only on the
	/// first loop that sees it.
	/// </summary>
	private bool justPressed;
	private bool pressedFlag;
	[HideInInspector]
	public bool travellingForward = true;

	private bool collisionTouchingFloor;
	[HideInInspector]
	public bool touchingFloor;
	
	private Sprite currentSprite;
	private PhysicsMaterial2D friction;
	public PhysicsMaterial2D frictionMat;
	public PhysicsMaterial2D noFrictionMat;
	/// <summary>
	/// Vertical gap to ground under the front ray, set by IsTouchingFloor; it stays 1000 when that
	/// ray hits nothing.
	/// </summary>
	public float shortestDistFront;
	public float bodyAngle;

	public int itemsCollected;

	private bool invokingSpin;
	private bool canSpin;
	private bool initializingFlight;
	public List<PositionRef> positions = new List<PositionRef>();
	private TrailRenderer rollingTrailRenderer;
	private TrailRenderer flyingTrailRenderer;
	private bool transitionAllowed;
	private bool canControl;
	private bool playingRolling;
	private Animator animator;

	private Collision2D currentCollision {get;set;}
	private Vector3 currentCollisionPoint {get;set;}

	void Awake(){
		if(!inst){ 
			inst = this;
		}
		animator = GetComponent<Animator>();

		// The object starts hidden; Enable, ResetPos or StartAtSection show it again.
		gameObject.SetActive(false);	
		_startPos = gameObject.transform.position;

		frictionMat.friction = 0f;
		noFrictionMat.friction = 0f;
		invokingSpin = false;

		currentSprite = GetComponent<SpriteRenderer>().sprite;

		transform.localScale = new Vector3(2f,2f,1f);
	}

	public Vector3 startPos{
		get{return _startPos;}
		set{_startPos = value;}
	}

	public int lives{
		get{return _lives;}
		set{_lives = value;}
	}

	public void Enable(){
		gameObject.SetActive(true);
		enabled = true;
	}

	public void Disable(){
		enabled = false;
	}

	/// <summary>
	/// Saved by DoPause and given back by DoResume; ResetPos zeroes it so a resume after respawn
	/// restores no old motion.
	/// </summary>
	private Vector2 prePausedSpeed = new Vector2();
	public void ResetPos(){
		prePausedSpeed = new Vector2();
		transform.position = _startPos;
		rigidbody2D.velocity = new Vector2(0f,0f);
		collider2D.enabled = true;

		inst.mode = CharacterMode.running;

		Sweeper.inst.ResetSweeperPos();
		canControl = false;
		// DoInput ignores presses until EnableControl runs, about a second after respawn.
		Delays.Invoke(EnableControl, 1.0f, false);
		
		touchingFloor = false;
		animator.SetBool("isDead", false);
		animator.SetBool("touchingGround", true);
		animator.SetBool("istravellingUpwards", false);
		animator.SetFloat("speed",1f);
		animator.SetBool("isRolling",false);
		animator.SetBool("isFlying",false);
		animator.Play("WalkingSpeed");
		gameObject.SetActive(true);

		HideRollingTrail();
		HideFlyTrail();
		
		playingRolling = false;
	}

	void Start() {
		// RecordPosition reschedules itself, so this starts a sampling loop every 0.33 seconds.
		Invoke("RecordPosition", 0.33f);
		rollingTrailRenderer = gameObject.FindChild("rollingTrail").GetComponent<TrailRenderer>();
		rollingTrailRenderer.enabled = false;
		rollingTrailRenderer.gameObject.SetActive(false);

		flyingTrailRenderer = gameObject.FindChild("FlyBoostTrail").GetComponent<TrailRenderer>();
		flyingTrailRenderer.enabled = false;
		flyingTrailRenderer.gameObject.SetActive(false);
		playingRolling = false;
	}

	public void StopControl(){
		print("StopControl");
		canControl = false;
	}

	public void EnableControl(){
		print("EnableControl");
		canControl = true;
	}

	public void PowerBoost(){
		AudioController.Play("Whoosh");
		AudioController.Play("weee", 1, 0.5f, 0);
		isBoosting = true;
		// Cancelling first means a repeat boost lasts three seconds from the latest call.
		CancelInvoke("StopBoosting");
		Invoke("StopBoosting", 3);
	}

	public void StartAtSection(LevelBase section){
		print("StartAtSection");
		rigidbody2D.velocity = new Vector2(0f,0f);
		Vector3 pos = section.gameObject.transform.FindChild("FloorLocation").gameObject.transform.position;
		// Spawns three units above the section's FloorLocation marker.
		pos.y+=3;
		rigidbody2D.transform.position = pos;

		inst.mode = CharacterMode.running;
		Sweeper.inst.ResetSweeperPos();

		gameObject.SetActive(true);
	}

	public void StopBoosting(){
		isBoosting = false;
		CancelInvoke("StopBoosting");
	}

	public void StartRolling(){
		mode = CharacterMode.rolling;
	}

	public void FlyInit(){
		initializingFlight = true;
		// Opens a 1.5-second window in which UpdateLoop lifts the body off nearby ground instead
		// of reading input.
		Delays.Invoke(StopInitializingFlight, 1.5f);
		AudioController.Play("Helicopter");
		AudioController.Play("yippee");
	}

	private void StopInitializingFlight() {
		initializingFlight = false;
	}

	public void DoInput(){
		if(canControl){
			this.pressedFlag = true;
		}
	}

	public void DoPause() {
		prePausedSpeed = gameObject.rigidbody2D.velocity;
		animator.speed = 0;
	}

	public void DoResume() {
		gameObject.rigidbody2D.velocity = prePausedSpeed;
		animator.speed = 1;
	}

	private void RecordPosition() {
		// Samples are kept only while S is held; pressing A in Update prints them all.
		if(Input.GetKey(KeyCode.S)) {
			PositionRef pRef = new PositionRef();
			pRef.RecordGlobalPos(gameObject.transform.position, Game.inst.GetCurrentLevelSection());
			positions.Add(pRef);
		}
		Invoke("RecordPosition", 0.33f);
	}

	public void CollectionMade() {
		itemsCollected++;

		AudioController.Play("Munch");

		LivesAndDistance.inst.DoUpdate();
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.A)) {
			string text = "{data:[";
			for(int i = 0; i < positions.Count; i++) {
				text += positions[i].ToString();
				text += ",";
			}
			text += "]}";
			print (text);
		}
	}

	public void UpdateLoop () {
		// While the dead flag is set nothing moves; ResetPos clears it.
		if(animator.GetBool("isDead")) return;
		
		bool touchingFloorThisFrame = true;
		travellingForward = false;
		// Example: running on the floor at vx = 4 gives newForce 10 - 4 = 6 and a push of 6*50+10
		// = 310.
		float checkSpeed = maxSpeed;
		touchingFloor = IsTouchingFloor();

		if(mode == CharacterMode.flying) {
			ShowFlyTrail();
			// Flying ignores floor and boost: target 20, so vx = 15 gets (20-15)*10 = 50, and a vx
			// above 20 gets a negative push.
			checkSpeed = maxSpeed*2;
			float newForce = checkSpeed - transform.rigidbody2D.velocity.x;
			transform.rigidbody2D.AddForce(new Vector2(newForce*10f, 0f));
			
		} else {
			if(mode == CharacterMode.rolling) {
				checkSpeed = maxSpeed*2;
			}

			if(isBoosting){
				checkSpeed *= 3;
			}


			if(transform.rigidbody2D.velocity.x < checkSpeed){
				if(touchingFloor){
					travellingForward = true;
					float newForce = checkSpeed - transform.rigidbody2D.velocity.x;
					
					if(mode == CharacterMode.rolling) {

						if(isBoosting) {
							newForce *= 2;
						}

						// Rolling and boosted at vx = 20: target 60, (60-20)*2 = 80, push
						// 80*2.5+100 = 300.
						transform.rigidbody2D.AddForce(new Vector2(newForce*2.5f+100f, 0f));
					} else {
						transform.rigidbody2D.AddForce(new Vector2(newForce*50f+10f, 0f));
					}
				} else {
					// In the air only running keeps accelerating; rolling coasts.
					float newForce = checkSpeed - transform.rigidbody2D.velocity.x;
					
					if(mode == CharacterMode.running) {
						transform.rigidbody2D.AddForce(new Vector2(newForce*50f, 0f));
					}
				}
			} else if(transform.rigidbody2D.velocity.x > checkSpeed*6){
				// Above six times the target, the excess is pushed back, e.g. running at vx = 70
				// against 60 gets -10.
				float newForce = transform.rigidbody2D.velocity.x - (checkSpeed*6);
				transform.rigidbody2D.AddForce(new Vector2(-newForce, 0f));
			}
		}

		if(mode == CharacterMode.flying) {
			// While ground lies within 4 units under the front ray, each loop adds a 4.5 upward
			// impulse and drops input; the early return also skips the animator updates below.
			if(initializingFlight && shortestDistFront < 4){
				transform.rigidbody2D.AddForce(new Vector2(0,4.5f), ForceMode2D.Impulse);
				pressedFlag = false;
				justPressed = false;
				return;
			}

			updatePhysicsMaterialFriction(frictionMat);
			HideRollingTrail();
			ShowFlyTrail();
			if(pressedFlag){
				if(justPressed){
					UpwardsImpulse();
					flyingTrailRenderer.startWidth = 2.5f;
					justPressed = false;
				}
			} else {		
				justPressed = true;
				// Width eases 20% of the way to 1 per loop: 2.5, 2.2, 1.96, and so on.
				flyingTrailRenderer.startWidth += (1-flyingTrailRenderer.startWidth)*0.2f;
				// A small lift on every loop without a press slows the fall between flaps.
				transform.rigidbody2D.AddForce(new Vector2(0,0.2f), ForceMode2D.Impulse);
			}

			float newRot = Mathf.Atan2(rigidbody2D.velocity.y, rigidbody2D.velocity.x) * Mathf.Rad2Deg;
			gameObject.rigidbody2D.rotation = Mathf.LerpAngle(gameObject.rigidbody2D.rotation, newRot, 0.05f);
		} else if(mode == CharacterMode.running){
			updatePhysicsMaterialFriction(frictionMat);
			HideFlyTrail();
			HideRollingTrail();
			if(pressedFlag){
				// A jump needs both a fresh press and floor contact; rolling uses a larger impulse
				// of 40.
				if(justPressed && touchingFloor){
					AudioController.Play("Squelch");
					transform.rigidbody2D.AddForce(new Vector2(0,30), ForceMode2D.Impulse);
				}
				justPressed = false;
			} else {		
				justPressed = true;
			}
		} else if(mode == CharacterMode.rolling){
			ShowRollingTrail();
			HideFlyTrail();
			updatePhysicsMaterialFriction(noFrictionMat);
			if(pressedFlag){
				if(justPressed && touchingFloor){
					transform.rigidbody2D.AddForce(new Vector2(0,40), ForceMode2D.Impulse);
				}
				justPressed = false;
			} else {		
				justPressed = true;
			} 
		}

		animator.SetBool("touchingGround", touchingFloor);
		animator.SetBool("istravellingUpwards", rigidbody2D.velocity.y>=0);
		float currSpeed = animator.GetFloat("speed");
		// Speed is vx/8, so the 1.2 threshold is vx = 9.6; crossing it either way, e.g. from 1.0
		// to 1.3, clears transitionAllowed for half a second.
		float newSpeed = transform.rigidbody2D.velocity.x/8;
		if(currSpeed <= 1.2 && newSpeed > 1.2 || currSpeed >= 1.2 && newSpeed < 1.2) {
			transitionAllowed = false;
			Delays.Invoke(AllowTransition, 0.5f);
		}
		animator.SetFloat("speed", newSpeed);
		animator.SetBool("isRolling", mode == CharacterMode.rolling);
		animator.SetBool("isFlying", mode == CharacterMode.flying);
		animator.SetBool("isDead", false);
		pressedFlag = false;
	}

	private void HideFlyTrail() {
		// Acts only while the trail shows, so repeat calls do nothing; it also stops the sound
		// FlyInit starts.
		if(flyingTrailRenderer && flyingTrailRenderer.enabled) {
			flyingTrailRenderer.enabled = false;
			flyingTrailRenderer.startWidth = 0;
			AudioController.Stop("Helicopter");
		}
	}

	private void ShowFlyTrail() {
		// Checks activeSelf too, because Start deactivates the trail object while HideFlyTrail
		// only disables the renderer.
		if(flyingTrailRenderer && (!flyingTrailRenderer.enabled || !flyingTrailRenderer.gameObject.activeSelf)) {
			flyingTrailRenderer.enabled = true;
			flyingTrailRenderer.gameObject.SetActive(true);
			flyingTrailRenderer.startWidth = 1;
		}
	}
	
	private void HideRollingTrail() {
		if(rollingTrailRenderer && rollingTrailRenderer.enabled) {
			rollingTrailRenderer.gameObject.SetActive(false);
			rollingTrailRenderer.enabled = false;
		}
	}
	
	private void ShowRollingTrail() {
		if(!rollingTrailRenderer.enabled) {
			rollingTrailRenderer.gameObject.SetActive(true);
			rollingTrailRenderer.enabled = true;
		}
	}

	private void AllowTransition() {
		transitionAllowed = true;
	}

	private void JustPressedFalse(){
		justPressed = false;
	}

	private void UpwardsImpulse(){
		// The impulse is 23 minus the vertical speed, so vy = -5 gives 28 and vy = 10 gives 13.
		transform.rigidbody2D.AddForce(new Vector2(0, 23 - transform.rigidbody2D.velocity.y), ForceMode2D.Impulse);
	}

	public void PlayDieSequence(){
		print("PlayDieSequence");
		HideFlyTrail();
		HideRollingTrail();
		// The collider stays off until ResetPos re-enables it after the 1.5-second delay.
		collider2D.enabled = false;
		animator.SetBool("isDead",true);
		Delays.Invoke(ResetPos, 1.5f);
		Delays.Invoke(CamScript.inst.ResetPos, 1.5f);
	}

	private void updatePhysicsMaterialFriction(PhysicsMaterial2D val) {
		// Remembers the last material so the collider loop runs only on a change.
		if(friction != val) {
			friction = val;
			Collider2D[] colliders = rigidbody2D.GetComponents<Collider2D>();
			foreach(Collider2D coll in colliders) {
				coll.sharedMaterial = friction;
			}
		}
	}

	private void OnCollisionEnter2D(Collision2D coll){
		string layerName = LayerMask.LayerToName(coll.gameObject.layer);
		// For ground, a contact below the bottom edge of the bounds (centre minus extents) keeps
		// the collision from being stored.
		if(layerName == "ground"){
			Vector3 bottom = gameObject.rigidbody2D.collider2D.bounds.center - gameObject.rigidbody2D.collider2D.bounds.extents;
			
			foreach(ContactPoint2D point in coll.contacts){
				if(point.point.y < bottom.y){
					return;
				}
			}
		}

		currentCollision = coll;
	}

	private void OnCollisionStay2D(Collision2D coll){
		string layerName = LayerMask.LayerToName(coll.gameObject.layer);
		if(layerName == "ground"){
			Vector3 bottom = gameObject.rigidbody2D.collider2D.bounds.center - gameObject.rigidbody2D.collider2D.bounds.extents;
			// Reset on each ground stay; it turns true only for a contact on this body more than
			// one unit below the bounds' bottom.
			collisionTouchingFloor = false;

			foreach(ContactPoint2D point in coll.contacts){
				if(point.otherCollider.gameObject == gameObject || point.collider.gameObject == gameObject){
					if(point.point.y < bottom.y - 1f){
						collisionTouchingFloor = true;
						return;
					}
				}
			}
		}

		currentCollision = coll;
	}

	private void OnCollisionExit2D(Collision2D coll){
		string layerName = LayerMask.LayerToName(coll.gameObject.layer);
		if(layerName == "ground"){
			collisionTouchingFloor = false;
			currentCollision = null;
		}
	}


	/// <summary>
	/// Rays are cast down from 1 unit behind and 0.5 ahead of the position; besides the result,
	/// this updates shortestDistFront and bodyAngle and eases the rotation.
	/// </summary>
	private bool IsTouchingFloor(){

		bool touching = false;


		if(collisionTouchingFloor) touching = true;

		LayerMask mask = 1 << LayerMask.NameToLayer("ground");
		Vector2 pos = new Vector2(transform.collider2D.transform.position.x, transform.collider2D.transform.position.y);

		RaycastHit2D[] hits = Physics2D.RaycastAll(pos + new Vector2(-1,-0.13f), -Vector2.up, 10f, mask);
		float shortestDist = 1000f;
		for(int i = 0; i < hits.Length; i++){
			RaycastHit2D hit = hits[i];
			if(hit.collider && hit.collider.rigidbody2D != rigidbody2D){
				float dist = Mathf.Abs((hit.point-rigidbody2D.position).y);
				if(dist < shortestDist){
					shortestDist = dist;
				}
				// Any hit within 3 units vertically of the body's position counts as floor.
				if(Mathf.Abs((hit.point-rigidbody2D.position).y) < 3f){
					touching = true;
				}
			}
		}		

		RaycastHit2D[] hits2 = Physics2D.RaycastAll(pos + new Vector2(0.5f,-0.13f), -Vector2.up, 10f, mask);
		shortestDistFront = 1000f;
		for(int i = 0; i < hits2.Length; i++){
			RaycastHit2D hit = hits2[i];
			if(hit.collider && hit.collider.rigidbody2D != rigidbody2D){
				float dist = Mathf.Abs((hit.point-rigidbody2D.position).y);
				if(dist < shortestDistFront){
					shortestDistFront = dist;
				}
				if(Mathf.Abs((hit.point-rigidbody2D.position).y) < 3f){
					touching = true;
				}
			}
		}

		// Slope from ray depths 1.5 apart: rear gap 2 and front gap 1.5 give atan2(0.5, 1.5),
		// about 18 degrees; with no hits both are 1000 and the angle is 0.
		bodyAngle = Mathf.Atan2((shortestDist-shortestDistFront), 1.5f);

		if(touching){
			if(mode == CharacterMode.running){
				// Eases 10% per call toward the slope; in the air, running levels toward 0 and
				// flying turns toward its velocity at 3%.
				gameObject.rigidbody2D.rotation = Mathf.LerpAngle(gameObject.rigidbody2D.rotation, bodyAngle*Mathf.Rad2Deg, 0.1f);	
				
			}
		} else {
			if(inst.mode == CharacterMode.running) {
				gameObject.rigidbody2D.rotation = Mathf.LerpAngle(gameObject.rigidbody2D.rotation, 0, 0.1f);	
			} else if(mode == CharacterMode.flying) {
				float newRot = Mathf.Atan2(rigidbody2D.velocity.y, rigidbody2D.velocity.x) * Mathf.Rad2Deg;
				gameObject.rigidbody2D.rotation = Mathf.LerpAngle(gameObject.rigidbody2D.rotation, newRot, 0.03f);	
			}
		}

		return touching;
	}

	private void EnableSpin(){
		CancelInvoke("EnableSpin");
		canSpin = true;
	}

	private bool IsTouchingFront(){
		bool touching = false;

		LayerMask mask = LayerMask.NameToLayer("ground");
		Vector3 pos = rigidbody2D.position+new Vector2(0,-1f);
		RaycastHit2D[] hits2 = Physics2D.RaycastAll(pos, new Vector2(10,0), 10f, mask.value);
		for(int i = 0; i < hits2.Length; i++){
			RaycastHit2D hit = hits2[i];
			if(hit.collider && hit.collider.rigidbody2D != rigidbody2D){
				if(Mathf.Abs((hit.point-(rigidbody2D.position+new Vector2(0,-0.2f))).x) < 2f){
					// A sweeper-tagged hit stops the scan and returns what was found so far.
					if(hit.collider.gameObject.tag == "sweeper"){
						return touching;
					}

					touching = true;

				}
			}
		}

		return touching;
	}

	public void CanFly(bool val){
		if(val){
			mode = CharacterMode.flying;
		} else {
			mode = CharacterMode.running;
		}
	}

	public void CanRoll(bool val){
		if(val){
			mode = CharacterMode.rolling;
		} else {
			mode = CharacterMode.running;
		}
	}

}
