using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour 
{
	public Text messageLabel;

	public delegate void PopupDelegate();
	public static event PopupDelegate OkButtonCallback;

	// Use this for initialization
	void Start () 
	{
	
	}

	public void Init(string text, PopupDelegate buttonClick)
	{
		messageLabel.text = text;
		gameObject.SetActive(true);
		OkButtonCallback = buttonClick;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsPopupActive()
	{
		return gameObject.activeSelf;
	}

	// When ok button of the popup is clicked call
	// the registered delegate
	public void OkButtonClicked()
	{
		if (OkButtonCallback != null)
		{
			OkButtonCallback();
		}
	}
}
