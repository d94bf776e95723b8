/*
 * Shows a panel of ten buttons. Each button removes every object tagged "Finish", creates one
 * entry of ListaPrefInst at the world origin, tags the new copy "Finish" and attaches Rotate so it
 * spins. The "Finish" tag is the only link between one click and the next: whatever carries it
 * counts as the model on show and is destroyed before the next one appears. Button n (1 to 10)
 * uses index n-1 and sits at y = 40 + 30·(n-1). ListaPrefInst must therefore have entries 0
 * through 9 assigned in the inspector.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {
	
	/// <summary>
	/// Prefabs to show, filled in the inspector. Only indices 0 to 9 are read, one per button.
	/// </summary>
	public GameObject[] ListaPrefInst;
	/// <summary>
	/// Scratch array that is refilled on each click with the objects tagged "Finish". Nothing in it
	/// is used from one click to the next.
	/// </summary>
	GameObject[] ListPrefab;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Immediate-mode GUI that is rebuilt on every GUI event. GUI.Button returns true only on the
	/// event that completes a click, so each branch runs once per click.
	/// </summary>
	void OnGUI() {
		
		// The box covers y 10 to 350, which encloses the last button (y 310 plus its 20-pixel
		// height ends at 330).
		GUI.Box (new Rect (10, 10, 100, 340), "Modelli");
		
		// Modello 1 intonaco 
		if (GUI.Button (new Rect (20, 40, 80, 20), "Modello 1")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // The search runs before the new copy is tagged, so the new model is never caught by
		    // it. On the first click nothing is tagged yet, the array is empty and the loop does
		    // nothing.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				// Destroy takes effect at the end of the frame, so for that frame the old and new
				// models both exist at the origin. Destroying the tagged root also removes its
				// children.
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [0], new Vector3 (0, 0, 0), Quaternion.identity);
			
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();

		}
		
		
		// Modello 2 intonaco
		if (GUI.Button (new Rect (20, 70, 80, 20), "Modello 2")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // Button 2 at y 70 (40 + 30) does the same clear-then-spawn with index 1.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [1], new Vector3 (0, 0, 0), Quaternion.identity);
			 			
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();

		}
		
		
		// Modello 3 
		if (GUI.Button (new Rect (20, 100, 80, 20), "Modello 3")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // Button 3 at y 100, index 2.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [2], new Vector3 (0, 0, 0), Quaternion.identity);
			 		
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();

		}
		
		
		// Modello 4 
		if (GUI.Button (new Rect (20, 130, 80, 20), "Modello 4")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // Button 4 at y 130, index 3.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [3], new Vector3 (0, 0, 0), Quaternion.identity);
			 		
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();

		}
		
		
		// Modello 5 
		if (GUI.Button (new Rect (20, 160, 80, 20), "Modello 5")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // Button 5 at y 160, index 4.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [4], new Vector3 (0, 0, 0), Quaternion.identity);
			 		
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();

		}
		
		
		// Modello 6 
		if (GUI.Button (new Rect (20, 190, 80, 20), "Modello 6")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // Button 6 at y 190, index 5.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [5], new Vector3 (0, 0, 0), Quaternion.identity);
			 		
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();

		}
		
		
		// Modello 7 
		if (GUI.Button (new Rect (20, 220, 80, 20), "Modello 7")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // Button 7 at y 220, index 6.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [6], new Vector3 (0, 0, 0), Quaternion.identity);
			 		
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();

		}
		
		
		// Modello 8 
		if (GUI.Button (new Rect (20, 250, 80, 20), "Modello 8")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // Button 8 at y 250, index 7.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [7], new Vector3 (0, 0, 0), Quaternion.identity);
			 
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();

		}
		
		
		// Modello 9 
		if (GUI.Button (new Rect (20, 280, 80, 20), "Modello 9")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // Button 9 at y 280, index 8.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [8], new Vector3 (0, 0, 0), Quaternion.identity);
			 
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();
			
		}
		
		
		// Modello 10
		if (GUI.Button (new Rect (20, 310, 80, 20), "Modello 10")) {
			
			// Distruggo il modello precedente istanziato, cerca tag finish
			ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

		    // Button 10 at y 310, the last slot, index 9. A shorter inspector list makes this
		    // click throw an index error.
		    for (var i = 0; i < ListPrefab.Length; i++) {
				Destroy (ListPrefab [i]);
			}
			
			// Prefab da istanziare scelto dalla lista in inspector
			GameObject instancePrefab = Instantiate (ListaPrefInst [9], new Vector3 (0, 0, 0), Quaternion.identity);
			 
			// Renderlo FINISH
			instancePrefab.tag = "Finish";
			
			// Animazione
			instancePrefab.AddComponent<Rotate>();
			
		}
		
		
		
	}

		
}
