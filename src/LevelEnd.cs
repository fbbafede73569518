using UnityEngine;

public class LevelEnd : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(gameObject);
        Game.inst.LevelComplete();
    }

}
