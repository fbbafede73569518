/*
 * Overlay gate that passes when several fingers are dragged upward by more than one centimetre.
 * Two fingers count when isAndroid is set, which Activate always does; three fingers count
 * otherwise. Activate subscribes to multitouch events, sets the instruction text and hides a
 * visible back button. Update records the mean touch position once as the start, then compares
 * each later mean against it and calls Pass on success. Disable unsubscribes; FailOrClose reports
 * the close and restores the back button.
 */
using UnityEngine;
using com.draritec.lib;
using UnityEngine.UI;

public class ParentalGate : OverlayBase {

    Vector2  startVec;
    bool doUpdate;
    bool gotStartPos;

    //android fix
    bool isAndroid;

    private bool replaceBackButtonWhenDone;

    void Start ()
    {
    }

    void touchStart()
    {
    }

    /// <summary>
    /// Stops tracking and clears the start point, so the next multitouch records a fresh start
    /// position.
    /// </summary>
    void touchDone ()
    {
        doUpdate = false;
        gotStartPos = false;
    }


    void Update ()
    {


        if(!gotStartPos)
        {
            Vector2 newVec = new Vector2();

            int cnt = 0;

            //android fix
            if(Touches.touchCount == 3 || (isAndroid && Touches.touchCount == 2) )
            {
                for (cnt = 0; cnt < Touches.touchCount; cnt++)
                {
                    newVec += Touches.touches [cnt].position;

                }

                // After the loop cnt equals the touch count, so this is the mean position; touches
                // at (0,0) and (100,200) give (50,100). The count is 2 or 3 here, so the division
                // never divides by zero.
                startVec = newVec / cnt;
                doUpdate = true;
                gotStartPos =  true;
            }

        }

        if(doUpdate)
        {

            Vector2 newVec = new Vector2();
            
            int cnt = 0;

            //android fix
            if(Touches.touchCount == 3 || (isAndroid && Touches.touchCount == 2) )
            {
                for (cnt = 0; cnt < Touches.touchCount; cnt++)
                {
                    newVec += Touches.touches [cnt].position;
                    
                }
                
                Vector2  vec = newVec / cnt ;

                // Only an increase in y counts. With 60 pixels per centimetre, a start y of 100
                // needs a mean y above 160.
                if(vec.y - startVec.y > ScreenSize.centimetersToPixels(1f))
                {

                    // Clearing doUpdate stops later frames from calling Pass again, while
                    // gotStartPos stays true until touchDone.
                    doUpdate = false;

                    EchoClient.ReportCustomEvent("complete", Tracking.parental_gate_action);
                    if(replaceBackButtonWhenDone)
                    {
                        ScreenNavigator.inst.ShowHideBackButton(true);
                    }
                    
                    Pass();
                }
            }

        }
    }

    public void Activate()
    {
        // Set unconditionally, so two-finger gestures are accepted and the two-finger text is
        // chosen below.
        isAndroid = true;
        gotStartPos = false;
        Touches.Init();
        Events.Listen("event_start_multitouch", touchStart);
        Events.Listen("event_end_multitouch", touchDone);

        EchoClient.ViewEvent(Tracking.parental_gate_page, null);

        //changes the text for android so that users understand
        if(isAndroid)
        {
            Text fingersText = transform.Find("FingersText").GetComponent<Text>();
            fingersText.text = "WITH TWO FINGERS TO CONTINUE";
        }
        else
        {
            Text fingersText = transform.Find("FingersText").GetComponent<Text>();
            fingersText.text = "WITH THREE FINGERS TO CONTINUE";
        }


        // Remembers whether the back button was hidden here, so that only then is it shown again
        // on pass or close.
        if(ScreenNavigator.inst.BackButtonIsVisible())
        {
            ScreenNavigator.inst.ShowHideBackButton(false);
            replaceBackButtonWhenDone = true;
        }
        else
        {
            replaceBackButtonWhenDone = false;
        }
    }

    protected override void Disable ()
    {
        // Passes the same delegates given to Listen in Activate, so those subscriptions are
        // removed before the base cleanup runs.
        Events.Forget("event_start_multitouch", touchStart);
        Events.Forget("event_end_multitouch", touchDone);

        base.Disable ();

    }

    public override void FailOrClose()
    {
        EchoClient.ReportCustomEvent("close", Tracking.parental_gate_action);
        base.FailOrClose();
        // base.FailOrClose only starts the fade, so this view event is reported before the overlay
        // is disabled.
        EchoClient.ViewEvent(Tracking.gamePage_page, null);

        if(replaceBackButtonWhenDone)
        {
            ScreenNavigator.inst.ShowHideBackButton(true);
        }

    }
}
