/*
 * Sets an icon sprite and a name label, then shows the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random=UnityEngine.Random;

public class Avatar : MonoBehaviour {
	public Image icon;
	public Text iconName;

	// Use this for initialization
	void Start () {
	
	}
	
	public void SetItems(Sprite sprite,string text){
		icon.sprite = sprite;
		iconName.text = text;
		gameObject.SetActive(true);
	}
}
