/*
 * Trails the character from behind. ResetSweeperPos places it followDistance+20 units behind the
 * character, turns following on and calls Fist.inst.Init. Each DoUpdate eases a virtual point
 * toward a spot 7 units above the character, then eases the sweeper toward that point. It sits
 * just ahead of the point when within 10 units and the character is not flying, and 5 units behind
 * at half the rate otherwise. It also calls Game.ShowNextSection once each time the character
 * passes currentSpawnTrigger, re-arming when the character is behind it again.
 */
using UnityEngine;

public class Sweeper : MonoBehaviour 
{		
    [HideInInspector]
    private Vector3 followPos;
    public float followDistance = 10;
    private bool hasSpawned;
    private Vector3 virtualPosition;

    public static Sweeper inst;
    private bool doFollow;
    
    void Start() 
    {		
		if(!inst)
		{	
			inst = this;
		}
    }


    public void StopFollowing()
    {
        doFollow = false;
    }


    public void ResetSweeperPos()
    {
        doFollow = true;
        followPos = Character.inst.transform.position;
        followPos.x -= followDistance + 20;
        virtualPosition = followPos;
        
        transform.position = followPos;


        Fist.inst.Init();
    }


    public void DoUpdate()
    {
        if (doFollow)
        {
            followPos = Character.inst.transform.position;
            followPos.y += 7;

            // Scaling by deltaTime*60 gives 0.04 per frame at 60 fps and about 0.08 at 30 fps.
            virtualPosition = Vector3.Lerp(virtualPosition, followPos, 0.04f * (Time.deltaTime * 60));
            virtualPosition.y = followPos.y;
            
                    
            float diff = followPos.x - virtualPosition.x;
            if (Mathf.Abs(diff) < 10 && Character.inst.mode != Character.CharacterMode.flying)
            {
                transform.position = Vector3.Lerp(transform.position, virtualPosition + (Vector3.right * 2), 0.04f * (Time.deltaTime * 60));
            }
            else
            {
                Vector3 pos1 = virtualPosition;
                pos1.x -= 5;
                transform.position = Vector3.Lerp(transform.position, pos1, 0.02f * (Time.deltaTime * 60));
            }


            if (Game.inst.currentSpawnTrigger)
            {
                if (Character.inst.transform.position.x > Game.inst.currentSpawnTrigger.transform.position.x)
                {
                    if (!hasSpawned)
                    {
                        Game.inst.ShowNextSection();
                        hasSpawned = true;
                    }
                }
                else
                {
                    hasSpawned = false;
                }
            }
        }
    }
}
