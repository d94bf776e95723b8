using Mad2D;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		Invoke("LoadGame", 1.0f);
	}

	// Loads GamePlayScene
	void LoadGame()
	{
		Resources.UnloadUnusedAssets();
		SceneManager.LoadScene("GamePlayScene");
	}
}
