/*
 * Toggles the renderer's shared material between shader1 and shader2 on each Jump press and in a
 * timed loop: wait W seconds, toggle, wait Wa seconds, toggle again.
 */
using UnityEngine;
using System.Collections;

public class cambiashader : MonoBehaviour {

    public Shader shader1;
    public Shader shader2;

    public float W;
    public float Wa;

    // Use this for initialization
    void Start () {
	StartCoroutine(change());
	
	}
	
	// Update is called once per frame
	void Update () {
	
	if (Input.GetButtonDown("Jump")) {
		// Editing sharedMaterial changes every renderer using it; any shader other than shader1
		// becomes shader1.
		if(renderer.sharedMaterial.shader == shader1) {
	        renderer.sharedMaterial.shader = shader2;
        } else {
			renderer.sharedMaterial.shader = shader1;
		}

	}

	}

	IEnumerator change () {

		yield return new WaitForSeconds(W);
		
		if(renderer.sharedMaterial.shader == shader1) {
	        renderer.sharedMaterial.shader = shader2;
        } else {
			renderer.sharedMaterial.shader = shader1;
		}

		yield return new WaitForSeconds(Wa);

		if(renderer.sharedMaterial.shader == shader1) {
	        renderer.sharedMaterial.shader = shader2;
        } else {
			renderer.sharedMaterial.shader = shader1;
		}

		// Restarts the cycle with a new coroutine, so it repeats indefinitely.
		StartCoroutine(change());

	}

}
