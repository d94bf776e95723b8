using UnityEngine;
using UnityEngine.UI;
#if UNITY_5_3 
using UnityEngine.SceneManagement;
#endif

public class AnchorUpdate : MonoBehaviour {
	void Start () {
	}
}
