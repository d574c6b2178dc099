/*
 * A touch button that, on a new first touch over its GUITexture, sends NextChar to Receiver when
 * DX is set and PrevChar when SX is set; with both flags set it sends both.
 */
using UnityEngine;

public class NavigationButtons : MonoBehaviour {

    public GUITexture myImg;

    public bool DX;
    public bool SX;

    public GameObject Receiver;

	// Update is called once per frame
	void Update () 
    {
        if (Input.touchCount > 0)
        {
            if (myImg.HitTest(Input.GetTouch(0).position))
            {

                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (DX)
                    {
                        Receiver.SendMessage("NextChar");
                    }

                    if (SX)
                    {
                        Receiver.SendMessage("PrevChar");
                    }
                }
            }

        }
	}
}
