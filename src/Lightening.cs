/*
 * Decides once, at start, whether a lightning hazard is shown at all. It is shown only when its 2D
 * collider has a half-extent over 0.8 on either axis, or when forceShowThisOne is set; otherwise
 * the collider is switched off and the item never registers with the update manager. Shown items
 * parent two copies of the "Lightening" resource prefab and join the manager as level items.
 * Unity's own Update then starts the "lightbulb" buzz when the renderer comes on screen and stops
 * it when the renderer leaves.
 */
using UnityEngine;

public class Lightening : UpdateableBase
{
    private GameObject lightening1;
    private GameObject lightening2;

    private bool characterHitDeadZone;
    
    public bool forceShowThisOne;
       
	void Start () 
	{
        Init();
	}
   

    public override void Init()
    {
        // Assigned before the early return, so Update can still read visibility for hidden items.
        parentRenderer = transform.gameObject.renderer;
        playingBuzz = false;
        
        
        float xExtent = transform.gameObject.collider2D.bounds.extents.x;
        float yExtent = transform.gameObject.collider2D.bounds.extents.y;

        bool show = false;
        // Extents are half sizes. A collider with extents 0.5 by 1.0 passes on y, while 0.5 by 0.5
        // is dropped unless forced.
        if (xExtent > 0.8f || yExtent > 0.8f || forceShowThisOne)
        {
            show = true;    
        }
        
        if(!show)
        {
            transform.gameObject.collider2D.enabled = false;
            return;
        }
        
        
        
        lightening1 = Instantiate(Resources.Load("Lightening")) as GameObject;
        lightening1.transform.SetParent(transform, false);
        
        lightening2 = Instantiate(Resources.Load("Lightening")) as  GameObject;
        lightening2.transform.SetParent(transform, false);
        

        // Set before base.Init, because the base only looks up the parent's LevelBase when this
        // flag is true.
        isLevelItem = true;
        base.Init();
    }

    void Update()
    {
        if (parentRenderer.isVisible)
        {
            if (!playingBuzz)
            {
                audioObject = AudioController.Play("lightbulb");
                playingBuzz = true;
            }
        }
        else
        {
            // If not visible & currently playing, end the buzz.
            if (playingBuzz && !parentRenderer.isVisible)
            {
                // The flag is cleared only when a sound object was returned, so the buzz restarts
                // only after a real stop.
                if (audioObject != null)
                {
                    audioObject.Stop();
                    playingBuzz = false;
                }
            }
        }        

    }

    private Renderer parentRenderer;
    private bool playingBuzz;

    private AudioObject audioObject;
    private static string widths;

}
