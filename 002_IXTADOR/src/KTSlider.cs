/*
 * Turns the Slider on the same object into a gauge that starts full at Init's maximum. While it
 * drops, it raises SliderLessThan20 once when the value falls below 20% of the maximum and
 * SliderEmpty once when it reaches zero. Rising back above 20%, or calling Refill, re-arms the low
 * warning; the empty flag is never cleared here.
 */
using UnityEngine;
using UnityEngine.UI;

public class KTSlider : MonoBehaviour 
{
	private Slider slider;

	private bool hasCalledLessThan20Delegate;
	private bool hasCalledEmptyDelegate;

	public delegate void KTSliderDelegate();

	public event KTSliderDelegate SliderEmpty;
	public event KTSliderDelegate SliderLessThan20;

	private void Start () 
	{
		AssignSlider();
	}

	private void AssignSlider () 
	{
		// Init can run before Start, so the Slider lookup is done lazily from both places.
		if(slider == null)
		{
			slider = GetComponent<Slider>();
		}
	}

	public void Init (float val) 
	{
		AssignSlider();

		slider.minValue = 0f;
		slider.maxValue = val;
		slider.value = val;
	}

	public void DecrementSliderValue (float val) 
	{
		slider.value -= val;

		// Values at or below the minimum are clamped, and the empty event takes precedence over
		// the low warning.
		if(slider.value <= slider.minValue)
		{
			slider.value = slider.minValue;
			if(SliderEmpty != null && !hasCalledEmptyDelegate)
			{
				hasCalledEmptyDelegate = true;
				SliderEmpty();
			}
		}
		else if(slider.value < slider.maxValue * 0.2f)
		{
			if(SliderLessThan20 != null && !hasCalledLessThan20Delegate)
			{
				SliderLessThan20();
				hasCalledLessThan20Delegate = true;
			}
		}
	}

	public void IncrementSliderValue (float val) 
	{
		slider.value += val;

		if(slider.value>slider.maxValue)
		{
			slider.value = slider.maxValue;
		}

		if(slider.value > slider.maxValue * 0.2f && hasCalledLessThan20Delegate)
		{
			hasCalledLessThan20Delegate = false;
		}
			
	}

	public void IncrementCurrentHealth (float healVal)
	{
		// The heal scales with the current value, not the maximum: a value of 50 with healVal 0.2
		// adds 10, capped at the maximum.
		float amountToIncrement = slider.value * healVal;
		IncrementSliderValue(amountToIncrement);
	}

	public void Refill () 
	{
		slider.value = slider.maxValue;
		hasCalledLessThan20Delegate = false;
	}
}
