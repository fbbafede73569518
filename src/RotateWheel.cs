/*
 * Spins its object 0.5 degrees about z every rendered frame, with no adjustment for frame time.
 */
using UnityEngine;

public class RotateWheel : MonoBehaviour 
{		
    private float angle;

    void Start()
    {
        angle = 0;
    }

    void Update()
    {        
        transform.Rotate(Vector3.forward, 0.5f);
    }
}
