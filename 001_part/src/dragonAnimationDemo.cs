/*
 * Drives a flying dragon's Animator from the keyboard: F toggles flight, holding Space flies fast,
 * holding D dives, L looks back and B plays a head break. While flying, a one-second repeating
 * timer runs GlidePattern, which alternates between gliding and flapping. Releasing Space or D
 * restarts that cycle from its flapping phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class dragonAnimationDemo : MonoBehaviour
{
    public Animator charAnimator;
    public bool isFlying = false;
    /// <summary>
    /// Length of one glide cycle in timer ticks; the step counts from 0 up to this value before
    /// wrapping.
    /// </summary>
    public int glidePatternLoops = 10;
    public int glidePatternStep = 0;
    /// <summary>
    /// Number of ticks before the wrap at which gliding stops, so the dragon flaps for the tail end
    /// of each cycle.
    /// </summary>
    public int stepsForFlapping = 3;

    public void Start()
	{
        charAnimator = (GetComponent(typeof(Animator)) as Animator);
    }

    public void Update()
	{
        KeyCommands();
    }

    public void KeyCommands()
    {
        if (Input.GetKeyDown("b"))
            HeadBreak();

        if (Input.GetKeyDown("f") && !isFlying)
            StartFlying();
        else if (Input.GetKeyDown("f") && isFlying)
            StopFlying();

        if (Input.GetKeyDown("l"))
            LookBack();
        
        if (Input.GetKeyDown("space"))
            StartFlyingFast();
        
        if (Input.GetKeyUp("space"))
            StopFlyingFast();

        if (Input.GetKeyDown("d"))
            StartDiving();

        if (Input.GetKeyUp("d"))
            StopDiving();
    }

    /// <summary>
    /// With the defaults (loops 10, flapping 3), gliding starts when the step wraps from 11 to 0
    /// and stops at step 7. That gives 7 seconds of gliding and 4 seconds of flapping per cycle. If
    /// stepsForFlapping equals glidePatternLoops, StopGliding runs in the same tick as
    /// StartGliding.
    /// </summary>
    public void GlidePattern()
    {
        glidePatternStep++;

        if (glidePatternStep > glidePatternLoops)
        {
            glidePatternStep = 0;
            StartGliding();
        }

        if(glidePatternStep == glidePatternLoops-stepsForFlapping)
            StopGliding();

    }

    public void StartFlyingFast()
    {
        StopGliding();
        charAnimator.SetTrigger("startFlyingFast");
    }

    public void StopFlyingFast()
    {
        charAnimator.SetTrigger("stopFlyingFast");
        ResetGlidePattern();
    }

    public void StartDiving()
    {
        StopGliding();
        charAnimator.SetTrigger("startDiving");
    }

    public void StopDiving()
    {
        charAnimator.SetTrigger("stopDiving");
        ResetGlidePattern();
    }

    public void StartGliding()
    {
        charAnimator.SetBool("gliding", true);
    }

    public void StopGliding()
    {
        charAnimator.SetBool("gliding", false);
    }

    public void HeadBreak()
    {
        charAnimator.SetTrigger("headBreak");
    }

    /// <summary>
    /// Sets the step to the flapping point, for example 10 - 3 = 7, so the first ticks keep
    /// flapping and gliding resumes on the fourth tick. Cancelling first keeps repeated calls from
    /// stacking timers. The timer finds GlidePattern by its string name, so a rename must also
    /// update these strings.
    /// </summary>
    public void ResetGlidePattern()
    {
        glidePatternStep = glidePatternLoops-stepsForFlapping;
        CancelInvoke("GlidePattern");
        InvokeRepeating("GlidePattern", 1.0f, 1.0f);
    }

    public void StartFlying()
    {
        isFlying = true;
        charAnimator.SetTrigger("startFlying");
        ResetGlidePattern();
    }
    public void StopFlying()
    {
        // Stopping the timer keeps a later tick from switching gliding back on after landing.
        if(IsInvoking("GlidePattern"))
            CancelInvoke("GlidePattern");

        isFlying = false;
        charAnimator.SetTrigger("stopFlying");
        StopGliding();
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so randomStart is 0 or 1 with
    /// equal chance and picks the left or right look.
    /// </summary>
    public void LookBack() 
	{
        int randomStart = UnityEngine.Random.Range(0, 2);

        if (randomStart == 0)
            charAnimator.SetTrigger("lookBackLeft");
        else if (randomStart == 1)
            charAnimator.SetTrigger("lookBackRight");

        
        StartCoroutine(StopLookBack(randomStart, 5.0f));
	}

    /// <summary>
    /// Waits out the look-back, then sends the stop trigger for the same side that was chosen. Each
    /// press of L starts its own coroutine, so each press ends with its own stop trigger.
    /// </summary>
    public IEnumerator StopLookBack(int lookBackDir, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (lookBackDir == 0)
            charAnimator.SetTrigger("stopBackLeft");

        if (lookBackDir == 1)
            charAnimator.SetTrigger("stopBackRight");
    }
}
