/*
 * A touch button whose role comes from whichever bool flags are set on it in the inspector. On a
 * new touch over its GUITexture, Update runs the action for the first set flag in a fixed order,
 * with PlayButton checked before all others. The play action hides the menu objects and messages
 * Receiver and input, then after a short delay starts the camera animation, messages Player and
 * disables itself. An Again button, each time it is enabled, slides Sfondo down over 20 frames and
 * then messages Receiver; tapping it reloads the scene. The store and pause flags forward the tap
 * to StoreManager or Player.
 */
using UnityEngine;
using System.Collections;

public class GetTouch : MonoBehaviour {

    /// <summary>
    /// Only the first set flag acts on a tap, in the else-if order of Update, so setting two flags
    /// on one button runs just the earlier one.
    /// </summary>
    public bool PlayButton;
    public bool Again;
    public bool StoreAccess;
    public bool Back;
    public bool CharSelect;
    public bool PowerSelect;
    public bool ShopItem;
    public bool PauseButton;
    public bool UnPauseButton;
    public bool SelectButton;
    public bool PageUpButton;
    public bool PageDownButton;

    public GameObject Sfondo;
    public GameObject MainCamera;
    public GameObject Hull;
    public GameObject Receiver;
    public Player Player;
    public GameObject OtherGUI;
    /// <summary>
    /// Method name sent by SendMessage to Receiver, input and Player on play, and to Receiver when
    /// the Again slide finishes.
    /// </summary>
    public string message;

    public GUITexture myImg;
    public GameObject input;

    public StoreManager storemanger;
    public CoinManager CM;

    /// <summary>
    /// prefName, Value, cost and type are passed unchanged to storemanger.BuyItem for a ShopItem.
    /// </summary>
    public string prefName;
    public string Value;
    public int cost;
    public int type = 1;

    /// <summary>
    /// Cleared after a purchase, so a ShopItem buys once until something sets it back to true.
    /// </summary>
    public bool AllowInput = true;

    public GameObject optionsButton;
    public GameObject WebButton;

    public GameObject TutorialButton;

    /// <summary>
    /// DoMove runs the Sfondo slide in Update, MoveCount counts its frames, and done stops OnEnable
    /// from starting it again.
    /// </summary>
    private bool DoMove;
    private int MoveCount;
    private bool done;


	// Use this for initialization
	void Start () 
    {
        if (PlayButton)
        {
            MainCamera.animation.Play("CameraIdle");
        }
        

	}

    void OnEnable()
    {
        // The slide starts only when no slide is running and none has finished, placing Sfondo at
        // (0.5, 1.5, -10) first.
        if (Again && !done)
        {
            if (DoMove) { return; }

            if (done) { return; }
            Sfondo.SetActive(true);
            Sfondo.transform.position = new Vector3(0.5f, 1.5f, -10f);
            MoveCount = 0;
            DoMove = true;
        }
    }

    /// <summary>
    /// Clearing PlayButton and disabling the object stop a later tap from running the play action
    /// again.
    /// </summary>
    IEnumerator WaitToPlayAnim()
    {
        // WaitForSeconds uses scaled time, so with the tutorial's timeScale of 0.3 this 0.4 s wait
        // lasts about 1.33 s of real time.
        yield return new WaitForSeconds(0.4f);
        PlayButton = false;
        MainCamera.animation.Play("BeginAnim");
        this.Player.SendMessage(message);
        gameObject.SetActive(false);

    }

	
	// Update is called once per frame
	void Update () 
    {
        // Escape calls GoBack for a Back button even without a touch, besides the tap path below.
        if (Back)
        {
            if (Input.GetKeyDown("escape"))
            {
                storemanger.GoBack();

            }
        }

        // Only the first touch is tested, and only in its Began phase, so a held finger fires
        // once.
        if (Input.touchCount > 0)
        {
            if (myImg.HitTest(Input.GetTouch(0).position))
            {

                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {

                    if (PlayButton)
                    {
                        // Hides the button at once while WaitToPlayAnim waits.
                        guiTexture.enabled = false;
                        Receiver.SendMessage(message);
                        StartCoroutine(WaitToPlayAnim());
                        input.SendMessage(message);
                        OtherGUI.SetActive(false);
                        optionsButton.SetActive(false);
                        WebButton.SetActive(false);
                        Sfondo.SetActive(false);
                        Hull.animation.Play("Open");
                        if (TutorialButton)
                        { 
                            TutorialButton.SetActive(true);
                            Time.timeScale = 0.3f;
                        }
                        storemanger.gameObject.SetActive(false);
                    }

                    else
                    {
                        if (Again)
                        {
                            // AudioListener.volume is global and persists across scene loads, so
                            // it is set back to 1 before the reload.
                            AudioListener.volume = 1;
                            Application.LoadLevel(Application.loadedLevel);
                        }

                        else if (StoreAccess)
                        {
                            storemanger.StartShopping();

                            OtherGUI.SetActive(false);
                            optionsButton.SetActive(false);
                            WebButton.SetActive(false);
                            Sfondo.SetActive(true);

                            gameObject.SetActive(false);
                        }

                        else if (Back)
                        {
                            storemanger.GoBack();
                        }

                        else if (CharSelect)
                        {

                            Sfondo.SetActive(false);
                            storemanger.SelectCharacter();
                        }

                        else if (PowerSelect)
                        {
                            storemanger.SelectPower();
                        }

                        else if (ShopItem && AllowInput)
                        {
                            // A purchase goes through only when CM.Coins covers cost; the button
                            // then moves -15 on its local z and is locked.
                            if (CM.Coins >= cost)
                            {
                                storemanger.BuyItem(prefName, Value, cost, type);
                                AllowInput = false;
                                transform.Translate(0, 0, -15);
                            }
                        }

                        else if (PauseButton)
                        {
                            Player.PauseTheGame();

                            Sfondo.SetActive(true);
                        }
                        else if (UnPauseButton)
                        {
                            Player.UnPauseTheGame();
                            Sfondo.SetActive(false);
                        }
                        else if (SelectButton)
                        {
                            storemanger.SelectChar();
                        }
                        else if (PageUpButton)
                        {
                            storemanger.PageUp();
                        }
                        else if (PageDownButton)
                        {
                            storemanger.PageDown();
                        }
                    }
                }
            }

        }
        // 20 frames of -0.05 move Sfondo 1 unit along its local y, from y 1.5 to 0.5 if unrotated,
        // and Receiver then gets message once.
        if (Again)
        {
            if (DoMove)
            {
                MoveCount++;
                Sfondo.transform.Translate(0, -0.05f, 0);
                if (MoveCount >= 20)
                {
                    DoMove = false;
                    done = true;
                    Receiver.SendMessage(message);
                    
                }
            }
        }
	}
}
