using UnityEngine;

/// <summary>
/// Base for items driven by UpdateableLevelItemsManager instead of Unity's Update. Init records the
/// starting transform, finds the parent's LevelBase for level items and registers with
/// Game.inst.updateManager. Subclasses set myUpdate and isLevelItem before calling Init, because
/// both are read during registration. ResetToInitialState restores the transform and reactivates
/// the object, undoing Collected.
/// </summary>
public class UpdateableBase : MonoBehaviour
{
    public enum UpdateTypeUDB
    {
        fixedUD,
        normalUD,
        none
        
    };

    public UpdateTypeUDB myUpdate = UpdateTypeUDB.normalUD;    

    private bool _isLevelItem;
    [HideInInspector]
    public LevelBase myLevel;

    protected bool disposed;
    protected Vector3 initialTransformScale;
    protected Vector3 initialTransformPosition;
    
    protected bool startedActive = true;

	
	void Start () 
	{
		if (!disposed)
        {
            Init();
        }
	}
    
    
    public virtual void StoreInitialState()
    {
        initialTransformScale = transform.localScale;
        initialTransformPosition = transform.localPosition;
    }
    
    
    public virtual void ResetToInitialState()
    {
        transform.localScale = initialTransformScale;
        transform.localPosition = initialTransformPosition;
        gameObject.SetActive(true);
    }


	public virtual void Init()
	{
        if (!disposed)                                
        {
            StoreInitialState();
            
            if (isLevelItem)
            {
                // Requires a parent object; myLevel stays null if that parent has no LevelBase.
                myLevel = transform.parent.gameObject.GetComponent<LevelBase>();
            }

            
            Game.inst.updateManager.AddItem(this);			
        }
	}
	

	public virtual void DoUpdate () 
	{
	}
	

	public virtual void DoPause()
	{	
	}


    public virtual void DoResume()
    {
    }

    public virtual void Collected()
    {
        gameObject.SetActive(false);
    }

	public virtual void Dispose()
	{
        // The guard makes a second Dispose skip the Destroy.
        if (!disposed)
        {
            disposed = true;
            if (gameObject != null)
            {
                Destroy(gameObject, 0);
            }
            myLevel = null;
            
        }
        
        disposed = true;
	}

    
    
    
    public bool isLevelItem
    {
        get
        {
            return _isLevelItem;
        }
        set
        {
            _isLevelItem = value;
        }
    }
}
