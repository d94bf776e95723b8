/*
 * Intro or result panel that shows itself on Init, fills its title and description, and picks
 * which controls are visible from the panel type.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random=UnityEngine.Random;

public class AdventuresPanel : MonoBehaviour {
	public Text titleLabel;
	public Text headingLabel;
	public Text descriptionLabel;
	public Image[] stars;
	public Button restartButton;
	public Button homeButton;
	public Button playButton;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// The start-task type hides home, restart and the stars and shows the heading. Any other type
	/// shows home, restart and the stars and hides the heading. Nothing here turns playButton back
	/// on, so after a failed-type panel it stays hidden until other code shows it.
	/// </summary>
	public void Init(Constants.AdventuresPanelType type,string title,string heading,string desc,int totalStars){
		gameObject.SetActive(true);
		titleLabel.text = title;
		descriptionLabel.text = desc;
		
		if(type==Constants.AdventuresPanelType.kAdventuresPanelStart){
			homeButton.gameObject.SetActive(false);
			restartButton.gameObject.SetActive(false);
			headingLabel.gameObject.SetActive(true);
			for (int i = 0; i < stars.Length; i++) {
				stars[i].gameObject.SetActive(false);
			}
			
			headingLabel.text = heading;
		}else{
			homeButton.gameObject.SetActive(true);
			restartButton.gameObject.SetActive(true);
			if(type==Constants.AdventuresPanelType.kAdventuresPanelFailed){
				playButton.gameObject.SetActive(false);
			}
			for (int i = 0; i < stars.Length; i++) {
				stars[i].gameObject.SetActive(true);
			}
			headingLabel.gameObject.SetActive(false);
		}
	}
	
	
}
