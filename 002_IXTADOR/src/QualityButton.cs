/*
 * Keeps three quality toggles in step with the stored quality setting: each button handler stores
 * a new level through Controller, then SetQualityLevel reads it back, switches on only the
 * matching toggle and calls GameController's ChangeQuality.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityButton : MonoBehaviour
{
	public Toggle lowToggle;
	public Toggle mediumToggle;
	public Toggle highToggle;

	// Use this for initialization
	void Start()
	{

	}

	// Sets the indicator of the quality level
	public void SetQualityLevel()
	{
		Constants.Quality quality = Controller.GetQuality();
		bool low = false;
		bool high = false;
		bool medium = false;
		// A value matching none of the three cases leaves every toggle off.
		switch (quality)
		{
			case Constants.Quality.kQualityHigh:
				high = true;
				break;

			case Constants.Quality.kQualityMedium:
				medium = true;
				break;

			case Constants.Quality.kQualityLow:
				low = true;
				break;
		}
		lowToggle.isOn = low;
		mediumToggle.isOn = medium;
		highToggle.isOn = high;

		GameController.SharedController().ChangeQuality(true);
	}

	// Changes the quality settings
	public void ChangeQualitySettings(Constants.Quality newQuality)
	{
		Controller.SetQuality(newQuality);
		SetQualityLevel();
	}

	public void HighPressed()
	{
		ChangeQualitySettings(Constants.Quality.kQualityHigh);
	}

	public void MediumPressed()
	{
		ChangeQualitySettings(Constants.Quality.kQualityMedium);
	}

	public void LowPressed()
	{
		ChangeQualitySettings(Constants.Quality.kQualityLow);
	}

}
