/*
 * Moves a block up and down between its starting local position and that position plus range. It
 * moves by speed per fixed update, but only while the character is horizontally within
 * activationDist. localInit derives the direction and the first target from range, and it runs
 * again after every reset, so each reset restarts the block's first leg.
 */
using UnityEngine;

public class MovingBlockObject : UpdateableBase
{
    
    public float speed = 0.2f;
    public float range;
    public float activationDist;
    
    /// <summary>
    /// The sign follows range, so the first leg always heads toward the start position plus range.
    /// </summary>
    private float direction = 1;

    private Vector2 targetPosition;
    private Vector2 initialPosition;
																				
	void Start () 
	{
        myUpdate = UpdateTypeUDB.fixedUD;
        isLevelItem = true;
        Init();
	}


    public override void Init()
    {
        base.Init();
        localInit();
    }
    
    public override void StoreInitialState()
    {
        base.StoreInitialState();
    }

    private void localInit()
    {
        
        if (range < 0)
        {
            direction = -1;
        }
        else
        {
            direction = 1;
        }

        initialPosition = gameObject.transform.localPosition;


        targetPosition = initialPosition;
        targetPosition.y += range;
    }

    public override void ResetToInitialState()
    {
        base.ResetToInitialState();
        localInit();
    }
    
    
    public override void DoUpdate()
    {
        base.DoUpdate();

        // Only world x is compared. The Abs allows a negative activationDist.
        if (Mathf.Abs(Character.inst.gameObject.transform.position.x - gameObject.transform.position.x) <  Mathf.Abs(activationDist))
        {
            
            Vector2 myPos = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y);            
            
            float dist = Vector2.Distance(myPos, targetPosition);
            

            // The block turns once it is within speed of its target, so it can stop up to one step
            // short instead of overshooting.
            if (dist > speed)
            {
                myPos.y += direction * speed;
                // Z is forced to 0.
                gameObject.transform.localPosition = new Vector3(myPos.x, myPos.y , 0);
            }
            else
            {
                direction = -direction;
                // Arriving at the start sends the block back out to the start plus range; arriving
                // at the far end sends it home.
                if (targetPosition.Equals(initialPosition))
                {
                    targetPosition = initialPosition;
                    targetPosition.y += range;
                    
                }
                else
                {
                    targetPosition = initialPosition;
                }
            }

        }
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// The green line shows activationDist toward +x. The grey half-clear box marks the far target.
    /// The box is sized from the BoxCollider2D scaled by lossyScale.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Vector3 activationPos = gameObject.transform.position;
        activationPos.x += activationDist;
        Vector3 targetPos = gameObject.transform.position;
        targetPos.y += range;

        Gizmos.color = Color.green;
        Gizmos.DrawLine(gameObject.transform.position, activationPos);

        Vector2 size = (gameObject.collider2D as BoxCollider2D).size;
        Vector3 reset = new Vector3(size.x, size.y, 0);
        size.Scale(gameObject.transform.lossyScale);


        Color col = Gizmos.color;
        col = Color.gray;
        col.a = 0.5f;
        Gizmos.color = col;
        Gizmos.DrawCube(targetPos, size);
    }

}
