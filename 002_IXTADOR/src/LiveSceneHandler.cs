/*
 * On start, activates the live-combination object picked by Controller's current value, which must
 * be a valid index, then asks Controller to update that value.
 */
using UnityEngine;

public class LiveSceneHandler : MonoBehaviour 
{
	public GameObject[] liveCombinations;

	private void Start () 
	{
		int currentValue = Controller.GetCombinationValue();

		liveCombinations[currentValue].SetActive(true);

		Controller.UpdateCombinationValue();
	}
}
