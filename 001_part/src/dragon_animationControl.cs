/*
 * Offers one public method per dragon animation for UI events to call; each sets a named trigger
 * on the target's Animator. It also blends a separate head layer in and out. The head-animation
 * methods set desHeadWeight to 1 through a coroutine and start a 0.1-second poll, which sets it
 * back to 0 once the head layer reaches its FlyIdle state. Update then eases the real layer weight
 * towards desHeadWeight every frame. Switching between flying and ground also calls the target's
 * dragonHeight component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class dragon_animationControl : MonoBehaviour
{
    public GameObject target;
    public Animator animControl;
    public bool isStatue = false;
    public bool isWalking = false;
    public GameObject statuePanel;
    public GameObject groundPanel;
    public GameObject walkingText;

    /// <summary>
    /// Index of the head layer in the Animator. CheckEndOfClip tests state names with the "Head
    /// Layer." prefix, so this index must point at the layer with that name.
    /// </summary>
    public int headLayerID = 1;
    /// <summary>
    /// The head-layer weight Update eases towards. It starts at 0, so the head layer stays out
    /// until a head animation is requested.
    /// </summary>
    public float desHeadWeight;

    public void Start()
	{
        animControl = (target.GetComponent(typeof(Animator)) as Animator);
    }

    /// <summary>
    /// Lerp with t = deltaTime * 2 covers a fixed share of the remaining gap each frame. At 60 fps
    /// t is about 0.033, so the weight rises from 0 to about 0.63 in half a second. Lerp clamps t
    /// at 1, so a frame longer than half a second jumps straight to the target.
    /// </summary>
    public void Update()
    {
        if (desHeadWeight != animControl.GetLayerWeight(headLayerID))
		{
            float newWeight = Mathf.Lerp(animControl.GetLayerWeight(headLayerID), desHeadWeight, Time.deltaTime * 2);
            animControl.SetLayerWeight(headLayerID, newWeight);
        }
    }

    /// <summary>
    /// Tells the target's dragonHeight component to start flying before firing the flying idle
    /// trigger.
    /// </summary>
    public void SwitchToFlying()
	{
        (target.GetComponent(typeof(dragonHeight)) as dragonHeight).StartFlying();
        animControl.SetTrigger("flyIdle");
    }
    public void SwitchToGround()
	{
        (target.GetComponent(typeof(dragonHeight)) as dragonHeight).StartGround();
        animControl.SetTrigger("idle");
    }
    public void Die()
    {
        animControl.SetTrigger("die");
    }
    public void IdleBreak()
	{
        animControl.SetTrigger("idleBreak");
    }
	public void GotHit1()
	{
        animControl.SetTrigger("gotHit1");
    }
    public void GotHit2()
    {
        animControl.SetTrigger("gotHit2");
    }
    public void Idle ()
	{
        animControl.SetTrigger("idle");
    }
    public void Walk()
    {
        animControl.SetTrigger("walk");
    }
    public void WalkBackward()
    {
        animControl.SetTrigger("walkBackward");
    }
    public void TailWhipLeft()
	{
        animControl.SetTrigger("tailWhipLeft");
    }
    public void TailWhipRight()
    {
        animControl.SetTrigger("tailWhipRight");
    }
    public void Run()
    {
        animControl.SetTrigger("run");
    }
    public void BreathFire () 
	{
        animControl.SetTrigger("breathFire");
    }
    public void Attack1()
	{
        animControl.SetTrigger("attack1");
    }
    public void Attack2()
	{
        animControl.SetTrigger("attack2");
    }
    public void FlyIdle()
	{
        animControl.SetTrigger("flyIdle");
    }
    public void FlyFast()
	{
        animControl.SetTrigger("flyFast");
    }
    public void FlyAttack()
	{
        animControl.SetTrigger("flyAttack");
    }
    public void Fly()
    {
        animControl.SetTrigger("fly");
    }
    public void FlyBackward()
    {
        animControl.SetTrigger("flyBackward");
    }
    public void FlyBreathFire()
	{
        animControl.SetTrigger("flyBreathFire");
    }
    public void FlyDie()
	{
        animControl.SetTrigger("flyDie");
    }
    public void FlyEndDie()
	{
        animControl.SetTrigger("flyEndDie");
    }
    public void FlyDive()
	{
        animControl.SetTrigger("flyDive");
    }
    public void FlyGlide()
	{
        animControl.SetTrigger("flyGlide");
    }
    public void FlyGotHit()
	{
        animControl.SetTrigger("flyGotHit");
    }
    public void HeadFire1()
	{
        // The check of the clip's end begins only after 0.5 s, giving the head layer time to leave
        // FlyIdle before it is tested. Repeated presses stack pollers, but CancelInvoke by name
        // later stops all of them.
        StartCoroutine(SetHeadLayerWeight(1.0f, 0.0f));
        animControl.SetTrigger("headFire1");
        InvokeRepeating("CheckEndOfClip", 0.5f, 0.1f);
    }
    public void HeadFire2()
    {
        StartCoroutine(SetHeadLayerWeight(1.0f, 0.0f));
        animControl.SetTrigger("headFire2");
        InvokeRepeating("CheckEndOfClip", 0.5f, 0.1f);
    }
    public void LookBackLeft()
    {
        StartCoroutine(SetHeadLayerWeight(1.0f, 0.0f));
        animControl.SetTrigger("lookBackLeft");
        InvokeRepeating("CheckEndOfClip", 0.5f, 0.1f);
    }
    public void LookBackRight()
    {
        StartCoroutine(SetHeadLayerWeight(1.0f, 0.0f));
        animControl.SetTrigger("lookBackRight");
        InvokeRepeating("CheckEndOfClip", 0.5f, 0.1f);
    }
    public void EndLookBackLeft()
    {
        StartCoroutine(SetHeadLayerWeight(1.0f, 0.0f));
        animControl.SetTrigger("endLookBackLeft");
        InvokeRepeating("CheckEndOfClip", 0.5f, 0.1f);
    }
    public void EndLookBackRight()
    {
        StartCoroutine(SetHeadLayerWeight(1.0f, 0.0f));
        animControl.SetTrigger("endLookBackRight");
        InvokeRepeating("CheckEndOfClip", 0.5f, 0.1f);
    }
    /// <summary>
    /// Sets the target weight after the given delay; the head methods pass a delay of 0.
    /// </summary>
    public IEnumerator SetHeadLayerWeight(float weight, float delay)
    {
        yield return new WaitForSeconds(delay);
        desHeadWeight = weight;
    }
    /// <summary>
    /// Called every 0.1 s by InvokeRepeating. Once the head layer is back in its FlyIdle state, it
    /// drops the target weight to 0, so Update fades the head layer out, and the poll stops itself.
    /// </summary>
    public void CheckEndOfClip()
    {
        if (animControl.GetCurrentAnimatorStateInfo(headLayerID).IsName("Head Layer.FlyIdle"))
        {
            desHeadWeight = 0;
            CancelInvoke("CheckEndOfClip");
        }
    }
}
