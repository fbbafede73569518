/*
 * Keeps the camera following the player with a velocity-based lead and zoom, and supports
 * freezing, resetting, a rocket zoom-out and a tweened shake. LateUpdateLoop does the per-frame
 * work; Freeze stops target updates while the camera keeps easing to and looking at the last
 * stored point; ResetPos snaps back and clears the frozen and squish states. The static inst is
 * read by other scripts to reach the camera.
 */
using UnityEngine;
using DG.Tweening;

public class CamScript : MonoBehaviour {
	
	public static CamScript inst;
	public bool rocketActive;
	private bool frozen;

	private Vector3 lastPos;
	private Vector3 lastCharacterPos;
	private bool SnailSquishing = false;

	public GameObject ScreenOverlay;

	private Vector3 cameraLead = new Vector3(0,0,0);
	private float cameraStartSize = -30f;
	private float furthestDist = -170f;
	private float closestDist = -10f;
	private Vector3 shakeOffset;

	// Use this for initialization
	void Awake () {
		// Only the first instance to wake becomes inst; later ones do not replace it.
		if (!inst) {
			inst = this;
		}
	}
	
	void Start () 
	{
	}

	public void OptimiseForDevices()
	{
	}

	public void Enable()
	{
	}

	public void Disable()
	{

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChefSquashSequence()
	{
		SnailSquishing = true;
	}

	/// <summary>
	/// Unity does not call this on its own, so the camera only moves when something calls it each
	/// frame.
	/// </summary>
	public void LateUpdateLoop() {

		if (Character.inst) {
				float newZActual = transform.position.z;

			if (rocketActive) {
				// Rocket mode eases z 1% per call toward twice the start size (-60), a slow zoom
				// out.
				newZActual += ((cameraStartSize * 2) - newZActual) * 0.01f;

			} else if (SnailSquishing) {
				newZActual = cameraStartSize * 2;
			} else {
				// Calculate camera Z
				newZActual += ((cameraStartSize - Character.inst.rigidbody2D.velocity.x * 3.0f) - newZActual) * 0.5f;

			}

			// Make sure camera Z stays within limits
			if (newZActual < furthestDist) {
				newZActual = furthestDist;
			}
			
			if (newZActual > closestDist) {
				newZActual = closestDist;
			}

			// Lead eases 2% per call toward a point 5 units ahead plus a little per unit of speed,
			// so the view leans forward when running fast.
			cameraLead.x = Mathf.Lerp(cameraLead.x, (Character.inst.rigidbody2D.velocity.x * 0.020f) + 5.0f, 0.02f);
			cameraLead.y = Mathf.Lerp(cameraLead.y, (Character.inst.rigidbody2D.velocity.y * 0.005f), 0.02f);
			cameraLead.z = Character.inst.transform.position.z;
			
			Vector3 lookAtPos = transform.position;
			
			// While frozen, lastPos and lastCharacterPos keep their last values, so the camera
			// settles on where the character was when freezing happened.
			if (!frozen) {
				// Calculate camera look at pos
				if (rocketActive) {
					lookAtPos.x += (Character.inst.transform.position.x - lookAtPos.x) * 0.9f;
				} else {
					lookAtPos.x += (Character.inst.transform.position.x + cameraLead.x - lookAtPos.x) * 0.9f;
				}
				lookAtPos.y += (Character.inst.transform.position.y + cameraLead.y - lookAtPos.y) * 0.9f;
				
				lookAtPos.z = newZActual;
				
				lastPos = lookAtPos;
				lastCharacterPos = Character.inst.transform.position;
			}
			
			// Actually move camera
			transform.position = Vector3.Lerp(transform.position, lastPos, Time.deltaTime * 2);

			
			// Look at character
			if(SnailSquishing) {
				transform.LookAt(lastCharacterPos + (Vector3.up*10) + cameraLead + shakeOffset);
			} else {
				transform.LookAt(lastCharacterPos + cameraLead + shakeOffset);
			}
		}
	}
	
	public void Freeze() {
		frozen = true;
	}

	/// <summary>
	/// Each call cancels any pending check and restarts the one-second delay, so the rocket state
	/// is checked only after calls stop.
	/// </summary>
	public void CheckRocketCount() {
		CancelInvoke("InternalRocketCheck");
		Invoke("InternalRocketCheck", 1.0f);
	}

	private void InternalRocketCheck() {
		var rockets = Game.inst.updateManager.GetItemsOfType<Rocket>();
		if(rockets.Count == 0)
		{
			// Rocket mode ends only once no Rocket items remain in the update manager.
			rocketActive = false;
		}
	}

	public void ResetPos() {
		Vector3 pos = transform.position;
		pos.x = Character.inst.transform.position.x;
		pos.y = Character.inst.transform.position.y;
		pos.z = cameraStartSize;
		transform.position = pos;

		frozen = false;
		SnailSquishing = false;
	}
	
	public void Shake() {
		var storedOffset = new Vector3();
		shakeOffset = storedOffset;
		var overshootOffset = storedOffset;
		var clockTime = 0.5f;
		var shakeTime = 0.05f;
		
		Vector3 clockDistance = Sweeper.inst.gameObject.transform.position - (Character.inst.gameObject.transform.position);
		
		// Schedules pairs of tweens every 0.05 s for 0.5 s: out to a random vertical offset, then
		// back to zero. The offset lies between 2.5/d and -2.5/d, where d is the horizontal gap
		// from character to sweeper, e.g. d = 10 gives -0.25 to 0.25, so the shake grows as they
		// get closer.
		for (var i = 0.0f; i < clockTime; ) {
			overshootOffset = new Vector3();
			overshootOffset.y += ((1.0f / (clockDistance.x * 0.4f)) - Random.value / (clockDistance.x * 0.2f));
			DOTween.To(()=> shakeOffset, x=> shakeOffset = x, overshootOffset, shakeTime).SetDelay(i);
			i += shakeTime;
			DOTween.To(()=> shakeOffset, x=> shakeOffset = x, storedOffset, shakeTime).SetDelay(i);
		}
	}
}
