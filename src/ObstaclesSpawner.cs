/*
 * Runs the play session. StartPlaying applies a bought shield, starts the distance meter after a
 * lag and places default track pieces every 0.1 s. StartSpeedPlaying switches to batches of speed
 * obstacles every wait/2 seconds for a timed phase that falls back to default spawning. Update
 * drains the shield and speed timers, scales their bars and counts distance. EndDisplay writes the
 * end texts, pays the distance bonus and saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ObstaclesSpawner : MonoBehaviour {

    public List<Transform> SpawnPoss = new List<Transform>();
    public List<GameObject> SpeedMade = new List<GameObject>();

    /// <summary>
    /// Batch bounds for SpawnSpeed; the integer Random.Range excludes Max, so 1 and 3 give batches
    /// of 1 or 2.
    /// </summary>
    public int Min=1;
    public int Max=3;
    private Transform posizione;

    public bool Metring;
    /// <summary>
    /// Raised by one per rendered frame while Metring, so it counts frames rather than measured
    /// distance.
    /// </summary>
    public int Metri;

    public int CollectedCoins;

    public PickUpManager pickUpGm;

    public float AllowMetringLag = 5;

    public GUIText GuiM;
    public GUIText GuiCoins;

    public Player Player;

	public int MaxDefaultObjs;
    public int DefaultObjsAmount;
    public GameObject StartPoint;
    public GameObject Last;

    public GameObject Shield;
    public GameObject ShieldTimerBar;
    public float ShieldDuration;
    public float ShieldDecreaseRate;

    public string UseShield;
    public bool ShieldIsOn;

    public string UseMagnet;
    public bool MagnetIsOn;

    public GameObject TransitionSpeedDefault;
    public GameObject SpeedTimer;
    public float SpeedDuration;
    public float SpeedTimerDecrease;

    public GUIText Line0;
    public GUIText Line1;
    public GUIText Line2;
    public GUIText Line3;

    public bool DoGameOverStuff;

    /// <summary>
    /// Read once in Start, so the record checks compare against the high score as it stood at scene
    /// load.
    /// </summary>
    private int currentHighScore;

    public CoinManager CM;

    public float wait = 3;

    public List<string> NoRecordSay = new List<string>();

    private bool highscored;

    void Start()
    {
        currentHighScore = PlayerPrefs.GetInt("HighScore");
    }



    void StartPlaying()
    {
        // The value ProtectMe arms the shield, and the stored value is then overwritten with
        // GoAway, so a bought shield lasts for this one run.
        UseShield = PlayerPrefs.GetString("UseShield");
        UseMagnet = PlayerPrefs.GetString("UseMagnet");
        StartCoroutine(AllowMetring());

        if (UseShield== "ProtectMe")
        {
            ShieldIsOn = true;
            Shield.SetActive(true);
            ShieldTimerBar.SetActive(true);
            Shield.SetActive(true);
            PlayerPrefs.SetString("UseShield", "GoAway");
        }

        InvokeRepeating("SpawnDefault", 0.1f, 0.1f);
        
    }

    public void BackToDefault()
    {
        ObstaclePooler.current.ResetSpeed();
        TransitionSpeedDefault.SetActive(true);
    }

    public void StartSpeedPlaying()
    {
        // Both invokes are cancelled first so repeating calls never stack. Starting at 30 matches
        // the /30 in the bar scale, so the bar starts at width 1; with wait 3, batches come every
        // 1.5 s.
        CancelInvoke("SpawnDefault");
        CancelInvoke("SpawnSpeed");
        SpeedDuration = 30;
        SpeedTimer.SetActive(true);
        InvokeRepeating("SpawnSpeed", wait / 2, wait / 2);
    }

	void SpawnDefault()
    {
        if (!Player.DefaultPlay) { return; }
		// Uses > and not >=, so MaxDefaultObjs + 1 obstacles can be placed. TrackRecycler lowers
		// the count as the runner passes them.
		if (DefaultObjsAmount> MaxDefaultObjs){return;}
		
        GameObject ostacolo = ObstaclePooler.current.GetPooledObjectDefault();
        if (ostacolo == null) { return; }

		if (Last) {
			// Pieces chain 8 units along z from the last one placed; when Last is unset, the piece
			// goes to StartPoint instead.
			ostacolo.transform.position = Last.transform.position + new Vector3(0, 0, 8);
			ostacolo.transform.localRotation = Quaternion.identity;
			ostacolo.SetActive (true);
			Last = ostacolo;
		} else if(!Last){
			ostacolo.transform.position= StartPoint.transform.position;
			ostacolo.SetActive (true);
			Last = ostacolo;
		}

        DefaultObjsAmount++;
    }

    void SpawnSpeed()
    {
        if (!Player.SpeedPlay) { return; }
        int batch = Random.Range(Min, Max);
        for (int i = 0; i < batch; i++)
        {
            GameObject ostacolo = ObstaclePooler.current.GetPooledObjectSpeed();
            // A null means the pool cannot grow, and the rest of the batch is dropped.
            if (ostacolo == null) { return; }

            posizione = SpawnPoss[Random.Range(0, SpawnPoss.Count)];
            ostacolo.transform.position = posizione.position;
            ostacolo.transform.rotation = posizione.rotation;
            ostacolo.SetActive(true);
            SpeedMade.Add(ostacolo);
        }
    }
	void Update () 
    {
        // Each unpaused frame drains ShieldDecreaseRate; the bar width is ShieldDuration/10, so 10
        // is full width and 5 is half.
        if (ShieldIsOn)
        {
            if (Player.GameIsPaused == false)
            {
                Shield.SetActive(true);
                ShieldDuration -= ShieldDecreaseRate;
                ShieldTimerBar.transform.localScale = new Vector3(ShieldDuration / 10, 0.045f, 0);
                if (ShieldDuration <= 0)
                {
                    ShieldIsOn = false;
                    Shield.SetActive(false);
                    ShieldTimerBar.SetActive(false);
                }

            }
        }

        if (Player.SpeedPlay)
        {
            if (Player.GameIsPaused == false)
            {
                SpeedDuration -= SpeedTimerDecrease;
                SpeedTimer.transform.localScale = new Vector3(SpeedDuration/30, 0.045f, 0);

                if (SpeedDuration <= 0)
                {
                    // On timeout the speed obstacles are cleared and default spawning starts
                    // again.
                    BackToDefault();
                    InvokeRepeating("SpawnDefault", 0.1f, 0.1f);
                    SpeedTimer.SetActive(false);
                }
            }
        }
        if (Metring)
        {
            Metri++;
            GuiM.text = (Metri + "m");
            // highscored makes the banner show once per run, and HideLineZero clears it after 2.1
            // s.
            if (highscored == false)
            {
                if (Metri > currentHighScore)
                {
                    Line0.text = "_ NEW RECORD _";
                    StartCoroutine(HideLineZero(2.1f));
                    highscored = true;
                }
            }
        }

        // This runs before the pause check below, which turns Metring back on whenever the game is
        // unpaused and DefaultPlay is set.
        if (Player.YouLost)
        {
            Metring = false;
        }

        if (Player.GameIsPaused)
        {
            Metring = false;
        }
        else if (Player.DefaultPlay)
        {
            Metring = true;
        }
	}

    /// <summary>
    /// DoGameOverStuff stays true for 2 s of scaled time from the coroutine's start.
    /// </summary>
    public IEnumerator GameOver()
    {
        DoGameOverStuff = true;
        yield return new WaitForSeconds(2);
        DoGameOverStuff = false;
    }

    IEnumerator HideLineZero(float delay)
    {
        yield return new WaitForSeconds(delay);
        Line0.text = string.Empty;
    }

    public void OnGameOver()
    {
        Metring = false;
        SpeedTimer.SetActive(false);
        ShieldTimerBar.SetActive(false);
    }
    /// <summary>
    /// Metring, default pickups and player rotation all begin AllowMetringLag seconds (5 by
    /// default) after StartPlaying.
    /// </summary>
    IEnumerator AllowMetring()
    {
        yield return new WaitForSeconds(AllowMetringLag);
        Metring = true;
        pickUpGm.SendMessage("StartDefaultPlaying");
        Player.AllowRotation = true;
    }

    public void EndDisplay()
    {
        int bonus = 0;
        GuiCoins.gameObject.SetActive(false);
        if (Metri > currentHighScore)
        {

            Line0.text = "_ NEW HIGHSCORE _";
            PlayerPrefs.SetInt("HighScore", Metri);

        }
        else if (Metri <= currentHighScore)
        {

            // NoRecordSay must have at least one line here.
            Line0.text = NoRecordSay[Random.Range(0, NoRecordSay.Count)];

        }
        Line1.text = "COLLECTED COINS: " + CollectedCoins;

        // Metri/1000 is integer division before rounding, so 2500 m gives multi 2 and a bonus of
        // 100; 500 to 999 m gives 10, and below 500 gives nothing.
        if (Metri >= 1000)
        {
            int multi = Mathf.RoundToInt(Metri / 1000);
            bonus += 50 * multi;
            Line2.text = (multi + "000m = +" + 50 * multi + "$");
        }
        else if (Metri < 1000 && Metri >= 500)
        {
            bonus += 10;
            Line2.text = ("500m = +10$");
        }
        // AllowChange is open only around this call, which adds bonus * 2, while Line3 reports
        // CollectedCoins + bonus.
        CM.AllowChange = true;
        CM.AddAmount(bonus * 2);
        CM.AllowChange = false;

        Line3.text = ("YOU EARNED " + (CollectedCoins + bonus) + " COINS");

        CM.SetCoins();

        // Writes the HighScore set above, and any other PlayerPrefs changes, to storage.
        PlayerPrefs.Save();
    }
}
