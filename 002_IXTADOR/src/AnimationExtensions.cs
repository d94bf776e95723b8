/*
 * Coroutine extension that plays an Animation clip. When the time scale should be ignored, it
 * steps the clip by hand using real time, so the clip still advances while Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;

public static class AnimationExtensions
{
	public static IEnumerator Play (this Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
	{
		if (!useTimeScale) 
		{
			AnimationState _currState = animation [clipName];
			bool isPlaying = true;
			float _progressTime = 0F;
			float _timeAtLastFrame = 0F;
			float _timeAtCurrentFrame = 0F;
			float deltaTime = 0F;

			animation.Play (clipName);

			_timeAtLastFrame = Time.realtimeSinceStartup;
			while (isPlaying) 
			{
				_timeAtCurrentFrame = Time.realtimeSinceStartup;
				deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
				_timeAtLastFrame = _timeAtCurrentFrame;

				_progressTime += deltaTime;
				// Progress comes from real elapsed seconds. For example, 0.25 s into a 1 s clip
				// gives a normalizedTime of 0.25. Looping clips restart from zero, while other
				// clips stop and call onComplete one frame later. The time-scaled branch calls it
				// once the clip's length has passed in scaled time.
				_currState.normalizedTime = _progressTime / _currState.length;
				animation.Sample ();

				if (_progressTime >= _currState.length)
				{ 
					if (_currState.wrapMode != WrapMode.Loop)
						isPlaying = false; 
					else
						_progressTime = 0.0f; 
				}

				yield return new WaitForEndOfFrame ();
			}

			yield return null;

			if (onComplete != null)
				onComplete ();
		}
		else
		{
			animation.Play(clipName);
			yield return new WaitForSeconds(animation[clipName].length);

			if (onComplete != null)
				onComplete ();
		}
	}
}
