/*
 * Plays a short bounce on a target GameObject's scale and then invokes an optional callback. The
 * bounce grows to btnScale+0.2, shrinks to btnScale-0.1 and returns to btnScale. Each
 * playAnimation overload arms the state machine by resetting the phase and timer and storing the
 * target. FixedUpdate then advances through the phases one step at a time. Calling playAnimation
 * again mid-animation restarts from the grow phase on the new target.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour {

    //----------animation----------

    private float time;
    private GameObject button;

    public readonly float defaultSpeed = 2.5f;

    /// <summary>
    /// Phase 4 marks a finished animation. It and -1 match no branch in FixedUpdate.
    /// </summary>
    private int animationStatus = -1;     // -1 = NULL  0 = up  1 = p2  2 = p3  3 = down  4 = NULL
    public float speed = 2.5f;
    public float btnScale = 1f;

    //----------delegate----------

    public delegate void MyDelegate();
    private MyDelegate cb;
    
    //-----------public method----------

    public void playAnimation(GameObject btn, MyDelegate callBack)
    {
        animationStatus = 0;
        time = 0;
        button = btn;

        cb = callBack;
    }

    public void playAnimation(GameObject btn, float scale, MyDelegate callBack)
    {
        animationStatus = 0;
        time = 0;
        button = btn;
        // Only this overload changes btnScale, and the new base stays in effect for later calls to
        // the other overloads.
        btnScale = scale;

        cb = callBack;
    }

    public void playAnimation(GameObject btn)
    {
        animationStatus = 0;
        time = 0;
        button = btn;

        cb = null;
    }

    private void FixedUpdate()
    {
        if (button == null)
        {
            return;
        }

        //----------player up----------

        if (animationStatus == 0)
        {
            // time is the offset added to the base scale. With speed 2.5 and a 0.02 s step it
            // rises 0.05 per step, so with btnScale 1 the scale passes 1.2 after about four or
            // five steps and is clamped back to 1.2.
            time += Time.deltaTime * speed;

            button.transform.localScale = new Vector3(btnScale + time, btnScale + time, 1);

            // Each phase clamps to its exact target before switching, so the next phase starts
            // from a known scale and not from the overshoot.
            if (button.transform.localScale.y > btnScale + 0.2)
            {
                button.transform.localScale = new Vector3((btnScale + 0.2f), (btnScale + 0.2f), 1);

                animationStatus = 1;
                time = 0;
            }
        }

        //----------player p2----------

        else if (animationStatus == 1)
        {
            time += Time.deltaTime * speed;

            button.transform.localScale = new Vector3(btnScale + 0.2f - time, btnScale + 0.2f - time, 1);

            if (button.transform.localScale.y < btnScale - 0.1f)
            {
                button.transform.localScale = new Vector3((btnScale - 0.1f), (btnScale - 0.1f), 1);

                animationStatus = 2;
                time = 0;
            }
        }

        //----------player p3----------

        else if (animationStatus == 2)
        {
            time += Time.deltaTime * speed;

            button.transform.localScale = new Vector3(btnScale - 0.1f + time, btnScale - 0.1f + time, 1);

            if (button.transform.localScale.x > btnScale)
            {
                button.transform.localScale = new Vector3((btnScale), (btnScale), 1);

                animationStatus = 3;
                time = 0;
            }
        }

        //----------player end----------

        else if (animationStatus == 3)
        {
            // The callback runs once, in the step after the scale has settled back at btnScale.
            if (cb != null) {
                cb();
            }

            animationStatus = 4;
            time = 0;
            // After the phase is set to 4 and button is cleared, FixedUpdate returns at its null
            // check until playAnimation is called again.
            button = null;
        }
    }
}
