/*
 * Draws a flickering bolt with a 9-vertex LineRenderer in local space. Vertex 0 follows the
 * startPoint child, vertex 8 follows the endPoint child, and vertices 1 to 7 copy seven helper
 * objects. DOTween moves all of these to random heights. UpdateEndPos and UpdateMidPos re-schedule
 * themselves through Delays while the parent's renderer is visible, and DoUpdate copies the moving
 * points into the line every update. The isInvoking flags mark a pending call so that DoUpdate
 * does not start a second chain. Dispose cancels the pending calls and tweens before destroying
 * the object.
 */
using System.Collections.Generic;
using DG.Tweening;
using com.draritec.lib;
using UnityEngine;

public class LighteningControl : UpdateableBase {
  private GameObject startPoint;
  private GameObject endPoint;
  private LineRenderer lineRenderer;
  private Vector3 initialStart;
  private Vector3 initialEnd;
  private bool isInvokingEnd;
  private bool isInvokingMid;
  private Renderer parentRenderer;
  private List<GameObject> positions;
  private float halfHeight;


  private void Start() {
    myUpdate = UpdateTypeUDB.normalUD;
    isLevelItem = true;
    disposed = false;
    Init();
  }
	

  public override void Init() {
    transform.localPosition = Vector3.zero;
		
		
    float xExtent = transform.parent.gameObject.collider2D.bounds.extents.x;
    halfHeight = transform.parent.gameObject.collider2D.bounds.extents.y;
    // The parent's bounds are read first, then its collider is switched off.
    transform.parent.gameObject.collider2D.enabled = false;
		
    startPoint = gameObject.FindChild("startPoint");
    endPoint = gameObject.FindChild("endPoint");
    
    initialStart = startPoint.transform.localPosition;
    initialEnd = endPoint.transform.localPosition;
		
    lineRenderer = GetComponent<LineRenderer>();
    lineRenderer.useWorldSpace = false;
    // Vertex 0 is the start, vertex 8 is the end, and 1 to 7 are the midpoints.
    lineRenderer.SetVertexCount(9);
    lineRenderer.sortingOrder = 1;
		
    // These starting offsets of up to ±0.11 last only until the first visible DoUpdate overwrites
    // them.
    for ( int i = 1; i < 8; i++ ) {
      lineRenderer.SetPosition(i, Vector3.up * Random.Range(-0.11f, 0.11f));
    }
		
    positions = new List<GameObject>();
    // Trace: at i=0 the count 0 is not below 0, so nothing is added. From i=1 to i=8 one helper is
    // added each pass, giving 8 helpers. Only indices 0 to 6 are read, through positions[i - 1].
    for ( int i = 0; i <= 8; i++ ) {
      if ( positions.Count < i ) {
        GameObject obj = new GameObject();
        obj.transform.SetParent(gameObject.transform, false);
        positions.Add(obj);
      }
    }
		
    // parentRenderer is still null here, so these first calls run only because immediate is true.
    UpdateEndPos(true);
    UpdateMidPos(true);
		
    base.Init();
  }
	
	
  void UpdateEndPos(bool immediate) {
    isInvokingEnd = false;
    if ( !disposed && gameObject != null ) {
      if ( parentRenderer && parentRenderer.isVisible || immediate ) {
				
        if ( immediate ) {
          startPoint.transform.DOLocalMoveY(Random.Range(-0.3f, 0.3f), 0, false);
          endPoint.transform.DOLocalMoveY(Random.Range(-0.3f, 0.3f), 0, false);
        }
				
        startPoint.transform.DOLocalMoveY(Random.Range(-0.3f, 0.3f), Random.Range(0f, 5f), false);
        endPoint.transform.DOLocalMoveY(Random.Range(-0.3f, 0.3f), Random.Range(0f, 5f), false);
      }
      
      
      // This reads the parent's renderer directly, so re-scheduling works even before DoUpdate has
      // cached parentRenderer.
      if ( transform.parent.gameObject.renderer.isVisible ) {
        isInvokingEnd = true;
        Delays.Invoke(UpdateEndPos, false, Random.Range(0.2f, 0.5f));
      }
    } else {
      Delays.Forget(UpdateEndPos);
    }
  }


  public override void Dispose() {
    Delays.Forget(UpdateEndPos);
    Delays.Forget(UpdateMidPos);
    
    DOTween.Kill(startPoint.transform, false);
    DOTween.Kill(endPoint.transform, false);
    for ( int i = 1; i < 8; i++ ) {
      // Only helpers 0 to 6 have tweens, matching the seven midpoints.
      DOTween.Kill(positions[i - 1].transform, false);
    }
    
    startPoint = null;
    endPoint = null;
    lineRenderer = null;
    
    base.Dispose();
  }


  void UpdateMidPos(bool immediate) {
    isInvokingMid = false;
    if ( !disposed && gameObject != null ) {
      if ( parentRenderer && parentRenderer.isVisible || immediate ) {
        if ( startPoint == null ) {
          return;
        }
				
        if ( endPoint == null ) {
          return;
        }
				
        Vector3 midStart = startPoint.transform.localPosition;
        Vector3 midEnd = endPoint.transform.localPosition;
				
        // Example: with start x=-2 and end x=2, step x is 0.5 and midpoint i=3 sits at x=-0.5.
        // Only dest.x is applied; the Y target is a separate random value within ±0.2.
        Vector3 step = (midEnd - midStart) / 8;
        for ( float i = 1; i < 8; i++ ) {
					
          Vector3 dest = (midStart + step * i) + Vector3.up * Random.Range(-0.05f, 0.05f);
					
          positions[(int)i - 1].transform.DOLocalMoveX(dest.x, 0, false);
					
          if ( immediate ) {
            positions[(int)i - 1].transform.DOLocalMoveY(Random.Range(-0.2f, 0.2f), 0, false);
          } else {
            positions[(int)i - 1].transform.DOLocalMoveY(Random.Range(-0.2f, 0.2f), Random.Range(0.05f, 0.1f), false);
          }
					
        }
				
				
      }
      
      if ( transform.parent.gameObject.renderer.isVisible ) {
        isInvokingMid = true;
        Delays.Invoke(UpdateMidPos, false, Random.Range(0.05f, 0.1f));
      }
    } else {
      Delays.Forget(UpdateMidPos);
    }
  }


  public override void DoUpdate() {
    // Cached lazily because the parent's renderer is not read during Init.
    if ( parentRenderer == null ) {
      parentRenderer = transform.parent.gameObject.renderer;
    }
    
    if ( parentRenderer.isVisible ) {
      // Restarts a chain that stopped while the bolt was off screen.
      if ( ! isInvokingEnd ) {
        UpdateEndPos(false);
      }
      
      if ( ! isInvokingMid ) {
        UpdateMidPos(false);
      }
      
      lineRenderer.SetPosition(0, startPoint.transform.localPosition);
      lineRenderer.SetPosition(8, endPoint.transform.localPosition);
      // A new random width of 0 to 3 at each end every update makes the flicker.
      lineRenderer.SetWidth(Random.Range(0f, 3f), Random.Range(0f, 3f));
      lineRenderer.useWorldSpace = false;
			
      for ( int i = 1; i < 8; i++ ) {
        lineRenderer.SetPosition(i, positions[i - 1].transform.localPosition);
      }
      
    }
  }
}
