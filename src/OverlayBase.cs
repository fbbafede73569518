/*
 * Fades a CanvasGroup overlay in while pausing AutoCycle and audio input, and fades it out again
 * either on close or on pass. Show stores an optional callback target, method name and parameter.
 * Pass fades out, sends that message, then calls Disable. FailOrClose fades out and only calls
 * Disable. Disable hides the object, resumes the cycle and audio input, and sets audioTriggered.
 */
using UnityEngine;
using UnityEngine.UI;
using com.draritec.lib;
using DG.Tweening;

public class OverlayBase : MonoBehaviour{
    
    public MonoBehaviour onCloseObject;
    public string onCloseMethodName;
    public string onCloseParams;
	
    public void Show(MonoBehaviour onCloseObject = null, string onCloseMethodName = null, string onCloseParams = null){
        
        this.onCloseObject = onCloseObject;
        this.onCloseMethodName = onCloseMethodName;
        this.onCloseParams = onCloseParams;
        
        CanvasGroup image = GetComponent<CanvasGroup>();
		// A zero-duration tween sets alpha to 0 at once, so the one-second fade to 1 on the next
		// line always starts from transparent.
		DOTween.To(()=>image.alpha, x=>image.alpha = x, 0, 0);
        DOTween.To(()=>image.alpha, x=>image.alpha = x, 1, 1);
        
        AutoCycle.inst.PauseCycle(false);
        AudioInputHandler.inst.Pause();

        gameObject.SetActive(true);
    }
    
    public virtual void FailOrClose(){
        
        CanvasGroup image = GetComponent<CanvasGroup>();
        
        DOTween.To(()=>image.alpha, x=>image.alpha = x, 0, 1).OnComplete(Disable);

    }
    
    protected virtual void Disable(){
        gameObject.SetActive(false);
        AutoCycle.inst.ResumeCycle();
        AudioInputHandler.inst.Resume();
        AudioInputHandler.inst.audioTriggered = true;
    }
    
    public void Pass(){
        CanvasGroup image = GetComponent<CanvasGroup>();
        
        DOTween.To(()=>image.alpha, x=>image.alpha = x, 0, 1).OnComplete(PassComplete);
    }

    void PassComplete ()
    {
        // The message is sent only when Show received both a target and a method name;
        // onCloseParams may still be null.
        if(onCloseMethodName != null && onCloseObject != null )
        {
            onCloseObject.SendMessage(onCloseMethodName, onCloseParams);
        }
        Disable();
    }
}
