using UnityEngine;

public class OpenLink : MonoBehaviour {

    public GUITexture myImg;
    public string Link;

	void Update () 
    {
        // There is no phase check, so the link opens on every frame that the first touch stays on
        // the image.
        if (Input.touchCount > 0)
        {
            if (myImg.HitTest(Input.GetTouch(0).position))
            {


                Application.OpenURL(Link);


            }

        }
	}
}
