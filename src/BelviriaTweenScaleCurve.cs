/*
 * Animates the object's x and y scale from a start to a target value, optionally shaped by
 * `curve`, after an optional delay during which an attached UIWidget is hidden. Play stores the
 * settings, snaps to the start scale and sets IsPlaying. Update then advances the delay and the
 * animation each frame until the target is reached. The z scale is never changed.
 */
using UnityEngine;


public class BelviriaTweenScaleCurve : BelviriaMonoBehaviour
{
    // PUBLIC VARIABLES

    public AnimationCurve curve;


    // PRIVATE VARIABLES

    bool         usingCurve;
    float        delay;
    float        delayElapsed;
    float        animTime;
    float        animElapsed;
    Vector3      startScale;
    Vector3      targetScale;
    UIWidget     widget;
    [HideInInspector] public bool IsPlaying;



    // ================================================================================================================


    protected override void Start()
    {
        base.Start();


    }


    protected override void Update()
    {
        base.Update();

        if (IsPlaying)
        {
            // -- Update Delay
            if (delayElapsed < delay)
            {
                delayElapsed += Time.deltaTime;
                if (delayElapsed >= delay)
                {
                    // Restarting elapsed time here starts the scale animation on the same frame
                    // the delay ends and shows the widget.
                    animElapsed = 0;
                    if (widget != null) widget.enabled = true;
                }
            }

            // -- Update Anim
            if (animElapsed < animTime)
            {
                animElapsed += Time.deltaTime;

                float per = animElapsed / animTime;
                // The raw fraction is linear in time; the curve remaps it, so easing or overshoot
                // comes from the curve's shape.
                if (usingCurve) per = curve.Evaluate(per);

                Vector3 newScale = transform.localScale;
                newScale.x = startScale.x + (targetScale.x - startScale.x) * per;
                newScale.y = startScale.y + (targetScale.y - startScale.y) * per;

                // On the last frame the time step can push the fraction past 1; for animTime 0.5
                // and elapsed 0.52 it is 1.04, so the exact target is written instead.
                if (animElapsed >= animTime)
                {
                    newScale.x = targetScale.x;
                    newScale.y = targetScale.y;
                    IsPlaying = false;
                }
                transform.localScale = newScale;
            }
        }

    }


    public void Play(float animTime, Vector3 startScale, Vector3 targetScale, float delay = 0, bool useCurve = true)
    {
        delayElapsed = 0;

        if (widget == null)
        {
            widget = GetComponent<UIWidget>();
        }

        this.delay = delay;
        this.animTime = animTime;
        usingCurve = useCurve;

        this.startScale = startScale;
        this.targetScale = targetScale;

        // With no widget to hide, a delay would only postpone the scale, so it is dropped.
        if (widget == null && delay > 0)
        {
            delay = 0;
            this.delay = delay;
            Debug.Log("Widget is NULL, Delay will be resetted to zero");
        }

        if (delay > 0)
        {
            // Setting elapsed to animTime keeps the animation branch idle until the delay finishes
            // and resets it to zero.
            animElapsed = animTime;
            if (widget!= null) widget.enabled = false;
        }
        else
        {
            animElapsed = 0;
            if (widget != null) widget.enabled = true;
        }

        transform.localScale = startScale;
        IsPlaying = true;
    }

}
