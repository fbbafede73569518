/*
 * A homing rocket driven by physics through a four-stage state machine. It stays grounded until
 * the character is within 20 units. It then climbs, steering at a point 33 units above the
 * character while the vertical gap stays under 30. After that it chases the character directly and
 * flags the camera. Each step combines Steer, which applies torque toward the target, with
 * Accelerate, which applies an impulse along the nose. While chasing, hitting the character costs
 * a life and hitting the ground layer removes and disposes the rocket.
 */
using UnityEngine;


public class Rocket : UpdateableBase
{
    private enum Stages
    {
        grounded,
        climbing,
        chasing,
        exploding
    };
    private Stages stage;
	
	void Start () 
	{
        myUpdate = UpdateTypeUDB.fixedUD;
        isLevelItem = true;
        Init();
	}

    public override void Init()
    {
        stage = Stages.grounded;
        base.Init();
    }

    
    
    public override void Dispose()
    {
        base.Dispose();
    }

    float DotProduct(float ax, float ay, float bx, float by)
    {
        return ax * bx + ay * by;
    } 
     
   
    private void Steer(Vector2 currentTarget)
    {
        // Degrees are turned into radians. The extra π/2 makes rotation 0 point the nose along +y:
        // rot becomes π/2, so v2 is (0,1).
        float rot = ((rigidbody2D.rotation % 360)/360 * 2*Mathf.PI);
        rot += Mathf.PI * 0.5f;
        
        float currentTargetAngle = Mathf.Atan2( currentTarget.y - rigidbody2D.transform.position.y, currentTarget.x - rigidbody2D.transform.position.x) % (2*Mathf.PI);
        
        
        Vector2 v2 = new Vector2(Mathf.Cos(rot), Mathf.Sin(rot));
        Vector2 v1 = new Vector2(Mathf.Cos(currentTargetAngle) , Mathf.Sin(currentTargetAngle));
        
        
        // vx1 is the sine of the angle from heading to target, with positive meaning the target is
        // counter-clockwise. vx2 is the cosine, which is negative when the target is behind.
        // Example: heading (0,1) and target direction (-1,0) give vx1 = 1, which applies torque
        // +100 and turns left toward it.
        float vx1 = DotProduct(v1.x, v1.y, -v2.y, v2.x);
        float vx2 = DotProduct(v1.x, v1.y, v2.x, v2.y);
        
        float mass = rigidbody2D.mass;

        float up = 1 * (mass * mass);
        float horizontal = 0.9f * (mass * mass);
        
        
        float power = 100;

        if (vx2 < 0) 
        {
            vx1 = Mathf.Asin(vx1);
        }      
        


        if (vx1 > 1) 
        {
            vx1 = 1;
        }
        else if (vx1 < -1)
        {
            vx1 = -1;
        }
        
        // Torque is at most 100 in either direction.
        rigidbody2D.AddTorque(vx1 * power);
    }
    
    
    
    
    public override void DoUpdate()
    {   
        base.DoUpdate();
        
        
        
        // Vector3.Distance also counts z. The stage check keeps this transition one-way.
        if (Vector3.Distance ( transform.position, Character.inst.transform.position ) < 20 && stage == Stages.grounded)
        {
            stage = Stages.climbing;
        }


        // Once the vertical gap reaches 30 the rocket switches to chasing, and the chase block
        // below runs in the same update.
        if (stage == Stages.climbing)
        {
            if (Mathf.Abs(rigidbody2D.position.y - Character.inst.rigidbody2D.position.y) < 30)
            {
                print ("climbing");
                Vector2 pos = Character.inst.rigidbody2D.position + new Vector2(0,33);            
                Steer(pos);                        
                Accelerate();
            }
            else
            {
                stage = Stages.chasing;
            }
        }        
        
        
        if (stage == Stages.chasing)
        {
            Vector2 pos = Character.inst.rigidbody2D.position;

            Steer(pos);
            Accelerate();
            
            CamScript.inst.rocketActive = true;
        }
        
    }
    
    
    void OnCollisionEnter2D(Collision2D col)
    {
        if (stage == Stages.chasing)
        {
            if (col.gameObject == Character.inst.gameObject)
            {
                Game.inst.CharacterLoseLife(false);
            }
            else
            {
                if (col.gameObject.layer == LayerMask.NameToLayer("ground"))
                {
                    // Removed from the manager before disposal, so it is never updated after being
                    // destroyed.
                    Game.inst.updateManager.RemoveItem(this, true);
                    CamScript.inst.CheckRocketCount();                    
                }
            }
        }
    }


    /// <summary>
    /// Pushes with an impulse of 1.9 along the nose every fixed update, using the same angle
    /// convention as Steer.
    /// </summary>
    private void Accelerate()
    {
        float power = 1.9f;
        float rot = rigidbody2D.rotation / 360 * 2*Mathf.PI;
        rot += Mathf.PI * 0.5f;
        
        float x = Mathf.Cos(rot) * power;
        float y = Mathf.Sin(rot) * power;
        
        Vector2 force = new Vector2(x, y);
        rigidbody2D.AddForce(force, ForceMode2D.Impulse);
    }
    
}
