/*
 * Loops an Animation through anims in order, crossfading each clip and scheduling the next one
 * after that clip plays animTimes times, then wrapping to the first. animTimes needs at least as
 * many entries as anims.
 */
using UnityEngine;

public class MenuAvatar : MonoBehaviour 
{
	public Animation myAnimation;
	public string[] anims;
	public int[] animTimes;

	private int index;

	private void Start () 
	{
		PlayAnimation();
	}


	private void PlayAnimation () 
	{
		myAnimation.CrossFade(anims[index]);
		AddDelay();
	}

	private void AddDelay () 
	{
		// For example, a 1.5 s clip with animTimes 2 waits 3 s before the next crossfade.
		float delay = myAnimation.GetClip(anims[index]).length * animTimes[index];

		index++;

		if(index >= anims.Length)
		{
			index = 0;
		}


		Invoke("PlayAnimation", delay);
	}

}
