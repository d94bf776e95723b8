/*
 * Holds inspector settings for spawning many copies of a prefab with random rotations. It has no
 * methods, so it does nothing by itself at runtime.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TerrainRand : MonoBehaviour {
	

	// Editor Prefab to spawn
	public GameObject prefab;

	// Amount of objects to spawn
	public int count = 1000;

	// Random rotation in degrees
	public float randomRotationX;
	public float randomRotationY;
	public float randomRotationZ;
}
