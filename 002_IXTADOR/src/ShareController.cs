using UnityEngine;
using System.Runtime.InteropServices; 

public class ShareController : MonoBehaviour
{
	[DllImport ("__Internal")]
	private static extern void showShareView(string gameobjectName, string message);
	
	private static ShareController sharedInstance
	{
		get;
		set;
	}

	// Use this for initialization
	void Awake () 
	{
		if (sharedInstance == null)
		{
			sharedInstance = this;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}

	// Returns control object of this script
	public static ShareController SharedController()
	{
		return sharedInstance;
	}

	// Shows share view
	public void ShowView(string message)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			showShareView (gameObject.name, message);
		}
	}
}
