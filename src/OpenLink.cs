using UnityEngine;

public class OpenLink : MonoBehaviour {

    public GUITexture myImg;
    public string Link;

	void Update () 
    {
        // Only the Began phase opens the link, so a held touch opens it once.
        if (Input.touchCount > 0)
        {
            if (myImg.HitTest(Input.GetTouch(0).position) && Input.GetTouch(0).phase == TouchPhase.Began)
            {


                Application.OpenURL(Link);


            }

        }
	}
}
