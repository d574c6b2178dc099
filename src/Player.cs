/*
 * Runs the player in a Unity runner: it moves the character forward, turns the track in quarter
 * steps, and handles pickups, death and pausing. Start applies saved PlayerPrefs choices: the
 * character, and a one-run magnet and extra life. StartPlaying, StartSpeed and BackToDefault
 * switch which parent track is active and which mode flag is on. A and D only change RotIndexNew.
 * FixedUpdate then turns Parent over RotDuration ticks until RotIndexCur catches up.
 * OnTriggerEnter sends hazards through GameOver, which spends Revives, to Die, which spawns a dead
 * model and shows the retry texture.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Cause codes passed to GameOver and Die. Die adds a push only for Wall and Fire, and flames
	/// only for Fire.
	/// </summary>
	private const int CauseHole = 0;
	private const int CauseWall = 1;
	private const int CauseFire = 2;
	
	/// <summary>
	/// Mode flags that FixedUpdate, Update and the input methods branch on. StartSpeed and
	/// BackToDefault switch DefaultPlay and SpeedPlay as a pair.
	/// </summary>
	public bool DefaultPlay;
	public bool SpeedPlay;
	public bool ExternPlay;
	
	public Camera MainCamera;
	/// <summary>
	/// GameOver decrements before testing. With Revives at 1, the first hit leaves 0 and the run
	/// goes on, and the second hit makes -1 and kills.
	/// </summary>
	public int Revives;
	
	public float jumpSpeed;
	public bool jumping;
	public GameObject gm;
	public GameObject pickupgm;
	
	Quaternion EndRot;
	
	public Transform Parent;
	public Transform DefaultParent;
	public Transform SpeedParent;
	public Transform ExternParent;
	
	public GameObject DeadDefault;
	public GameObject DeadPig;
	public GameObject DeadBall;
	
	public bool AllowRotation;
	
	/// <summary>
	/// RotIndexNew is the step A and D ask for and RotIndexCur is the step reached; while they
	/// differ, FixedUpdate keeps rotating.
	/// </summary>
	public int RotIndexNew;
	public int RotIndexCur;
	
	/// <summary>
	/// Counts the FixedUpdate ticks spent on the current quarter turn.
	/// </summary>
	public int RotC;
	
	public int RotDuration;
	
	public bool DoJump;
	
	/// <summary>
	/// Lane in speed mode, from 1 (left) to 3 (right), where 2 is the middle.
	/// </summary>
	public int PosIndex = 2;
	
	public float moveby = 1.5f;
	
	public GameObject Animated;
	
	public float AnimSpeed;
	
	public GUITexture tryagain;
	public GameObject PlayButton;
	public GameObject StoreButton;
	public GameObject OptionsButton;
	public GameObject WebButton;
	public GameObject PauseButton;
	public GameObject UnPauseButton;
	
	public bool YouLost;
	
	private int PlayGuiN;
	
	public GUIText GuiM;
	public GUIText GuiCoins;
	
	private int SessionCoins;
	
	private bool DoMainMenuAnimation;
	private bool ShowMainMenu;
	
	public bool GameIsPaused;
	
	public Vector3 LastPosBeforeChange;
	
	public AudioClip CoinSound;
	public GameObject CoinPickupEffect;
	
	private string NumberOfExtraLives;
	
	public float Gravity = 9.8f; //Placeholder for any gravity
	
	public GameObject DefaultPlayer;
	public GameObject PigPlayer;
	public GameObject BallPlayer;
	
	public bool BeMagnetic;
	
	public float MagnetRange;
	
	public StoreManager storeMG;
	
	GameObject dead;
	
	public GameObject Flames;
	
	public DeadFollowingCam DeadCameraRotator;
	
	/// <summary>
	/// Half the collider height, set in Start. Adding RaycastDownLenght gives the length of the
	/// ground ray that clears jumping.
	/// </summary>
	public float distToGround;
	public float RaycastDownLenght;
	
	public CoinManager CM;
	
	void Start ()
	{
		// Restores both values because PauseTheGame sets timeScale to 0 and FixedUpdate overwrites
		// Physics.gravity after a loss.
		Time.timeScale = 1f;
		Physics.gravity = new Vector3(0, -9.81f, 0);
		
		PlayButton.SetActive(true);
		StoreButton.SetActive(true);
		PauseButton.SetActive(false);
		
		DoMainMenuAnimation = true;
		ShowMainMenu = true;
		
		string NewCharacter = PlayerPrefs.GetString("Character");
		
		// An empty value (nothing saved yet) and "Default" both pick DefaultPlayer. An unknown
		// value leaves Animated as set in the Inspector.
		if(NewCharacter == string.Empty)
		{
			DefaultPlayer.SetActive(true);
			Animated = DefaultPlayer;
		}
		
		if(NewCharacter == "Default")
		{
			DefaultPlayer.SetActive(true);
			Animated = DefaultPlayer;
		}
		
		if(NewCharacter == "Pig")
		{
			PigPlayer.SetActive(true);
			Animated = PigPlayer;
		}
		
		if(NewCharacter == "Ball")
		{
			BallPlayer.SetActive(true);			
			Animated = BallPlayer;
		}
		
		// Both boosts last one run: each saved flag is reset as soon as it is read.
		if(PlayerPrefs.GetString("UseMagnet") == "GimmeCoins")
		{
			PlayerPrefs.SetString("UseMagnet", "GoAway");
			BeMagnetic = true;
		}
		
		NumberOfExtraLives = PlayerPrefs.GetString("ExtraLife");
		
		if(NumberOfExtraLives == "One")
		{
			Revives++;
			PlayerPrefs.SetString("ExtraLife", "None");
		}
		
		distToGround = collider.bounds.extents.y;    // Calculate distance to ground based on collider bounds
		CM.GetCoins();
		GuiCoins.text = CM.Coins + "$";
	}
	
	/// <summary>
	/// Begins a default-mode run: it clears the session counters, hides the menu and places the
	/// camera 1.8 above and 3 behind the player.
	/// </summary>
	void StartPlaying()
	{
		SessionCoins = 0;
		GuiCoins.text = "0$";
		GuiM.text = "0m";
		ShowMainMenu = false;
		Parent = DefaultParent;	
		DefaultParent.gameObject.SetActive(true);
		SpeedParent.gameObject.SetActive(false);
		PauseButton.SetActive(true);
		
		DefaultPlay = true;
		
		// Clears only the X freeze bit and keeps the other constraints, so the hop and recentring
		// after a rotation can shift the body sideways.
		rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
		
		MainCamera.transform.localPosition = new Vector3(MainCamera.transform.localPosition.x,
															this.transform.localPosition.y + 1.8f,
															this.transform.localPosition.z - 3.0f);
	}
	
	/// <summary>
	/// Leaves speed mode: it restores the default track, the middle lane and the camera offset, and
	/// tells pickupgm to switch back as well.
	/// </summary>
	public void BackToDefault()
	{
		PosIndex = 2;
		SpeedParent.gameObject.SetActive(false);
		DefaultParent.gameObject.SetActive(true);
		SpeedPlay = false;
		DefaultPlay = true;
		Parent = DefaultParent;
		pickupgm.SendMessage("BackToDefault");
		
		rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
		
		MainCamera.transform.localPosition = new Vector3(MainCamera.transform.localPosition.x, 
															this.transform.localPosition.y + 1.8f,
															this.transform.localPosition.z - 3.0f);
	}
	
	/// <summary>
	/// Saves the local position, then moves the player to a fixed spot on the speed track.
	/// </summary>
	public void StartSpeed()
	{
		LastPosBeforeChange = this.transform.localPosition;
		
		DefaultParent.gameObject.SetActive(false);
		SpeedParent.gameObject.SetActive(true);
		
		this.transform.localPosition = new Vector3(0, 47, 60);
		
		// Assigning the complement turns on every constraint flag except FreezePositionY. Physics
		// can then move the body only vertically, while lane changes write the transform directly.
		rigidbody.constraints = ~RigidbodyConstraints.FreezePositionY;
		
		MainCamera.transform.localPosition = this.transform.localPosition + new Vector3(0, .5f, -3.0f);
		
		DefaultPlay = false;
		SpeedPlay = true;
		Parent = SpeedParent;
	}
	
	void FixedUpdate()
	{
		if(ShowMainMenu)
		{
			// The buttons rise 0.05 a tick for 10 ticks, 0.5 units in all.
			if(DoMainMenuAnimation)
			{
				PlayButton.transform.Translate(0, .05f, 0);
				StoreButton.transform.Translate(0, .05f, 0);
				OptionsButton.transform.Translate(0, .05f, 0);
				WebButton.transform.Translate(0, .05f, 0);
				PlayGuiN++;
				if(PlayGuiN >= 10)
				{
					DoMainMenuAnimation = false;
				}
			}
			
			GuiM.text = "_ " + PlayerPrefs.GetInt("HighScore") +"m _"; // Set the main menu best score
		}
		
		if(SpeedPlay || DefaultPlay || ExternPlay)
		{
			if(RotIndexCur > RotIndexNew && RotIndexCur == RotIndexNew - 2) // Check if the index is correct, maybe quit here
			{
				return;
			}
			if(RotIndexCur < RotIndexNew) // Going to the right - it is not a normal rotation, it's a gravity change
			{
				// Integer division sets the step. With RotDuration 10 it is 9 degrees a tick, 90
				// in total. With 7 it is 12 degrees, 84 in total.
				Parent.transform.Rotate(0, 0, -90/RotDuration); // Begins the rotation animation
				if(SpeedPlay)
				{
					// Shifts the runner 2 units sideways over the whole rotation.
					this.transform.Translate(-2f/RotDuration, 0, 0);
				}
				RotC++;
				// The rotation only ends when RotC equals RotDuration exactly. A and D start no
				// new rotation before it ends, so the index moves one step a turn.
				if(RotC == RotDuration) // When the rotation is over
				{
					RotIndexCur = RotIndexNew;
					RotC = 0;
					// Vector3.Lerp clamps t to 1, so a t of 3 snaps x straight to 0. The downward
					// push then cancels the jumpSpeed/2.5 hop that A or D added in default mode.
					this.transform.position = Vector3.Lerp(transform.position,
						new Vector3(0, this.transform.position.y, this.transform.position.z), 3);
					rigidbody.velocity += -Vector3.up * jumpSpeed / 2.5f;
				}
			}
			if(RotIndexCur > RotIndexNew) // Going to the left - it is not a normal rotation, it's a gravity change
			{
				Parent.transform.Rotate(0, 0, 90/RotDuration);
				if(SpeedPlay)
				{
					this.transform.Translate(2f/RotDuration, 0, 0);
				}
				RotC++;
				if(RotC == RotDuration)
				{
					RotIndexCur = RotIndexNew;
					RotC = 0;
					this.transform.position = Vector3.Lerp(transform.position,
						new Vector3(0, this.transform.position.y, this.transform.position.z), 3);
					rigidbody.velocity += -Vector3.up * jumpSpeed / 2.5f;
				}
			}
		}
		
		if(DefaultPlay && !GameIsPaused)
		{
			// Moves 0.27 units a physics tick, which is 13.5 units a second at a 0.02 s fixed
			// step. Pausing sets timeScale to 0, which stops FixedUpdate.
			this.transform.Translate(0, 0, 0.27f);
		}
		
		if(SpeedPlay)
		{
			Animated.animation.Play("Run");
			Animated.animation["Run"].speed = AnimSpeed;
		}
		
		else if(DefaultPlay || ExternPlay)
		{
			Animated.animation.Play("Run");
			Animated.animation["Run"].speed = 0.8f;
		}
		
		
		if(YouLost)
		{
			// After a loss, gravity follows the device tilt scaled by Gravity, so the dead model
			// rolls as the device is tilted.
			Vector3 dir = new Vector3(Input.acceleration.x, Input.acceleration.y, 0);
		
			Physics.gravity = dir * Gravity;
		}
	}
	
	void Update()
	{
		if(DefaultPlay || ExternPlay)
		{
			// The camera follows only the player's z, 3 behind, at a fixed 8 degree pitch.
			MainCamera.transform.localPosition = new Vector3(MainCamera.transform.localPosition.x, 
															MainCamera.transform.localPosition.y,
															this.transform.localPosition.z - 3.0f);
			MainCamera.transform.rotation = Quaternion.Euler(8, 0, 0);
			
			// Jump is blocked until this ray finds ground within half the body height plus
			// RaycastDownLenght.
			if(jumping && Physics.Raycast(this.transform.position, -Vector3.up, distToGround + RaycastDownLenght)) // Raycast down to see if it is better to set jumping on false or not
			{
				jumping = false;
			}
		}
		
		if(SpeedPlay && !YouLost)
		{
			Vector3 dir = new Vector3(0, 1.5f, 0);
			
			// The look target is 1.5 above the player and shifted toward the middle: +1.5 x in
			// lane 1, -1.5 x in lane 3.
			if(PosIndex == 1)
			{
				dir = new Vector3(1.5f, 1.5f, 0);
			}
			
			else if(PosIndex == 2)
			{
				dir = new Vector3(0, 1.5f, 0);
			}
			
			else if(PosIndex == 3)
			{
				dir = new Vector3(-1.5f, 1.5f, 0);
			}
			
			// Rotate the camera smoothly
            Vector3 target = (this.transform.position + dir) - MainCamera.transform.position;
            // RotateTowards turns by at most 0.2 radians a second here.
            float maxRotation = 0.2f * Time.deltaTime;   // this sets the amount of lag, the smaller the number => the longer it takes to rotate
            Vector3 newDir = Vector3.RotateTowards(MainCamera.transform.forward, target, maxRotation, 0);
            
			Debug.DrawRay(MainCamera.transform.position, newDir, Color.red);
            
            MainCamera.transform.rotation = Quaternion.LookRotation(newDir);
		}
		
		if(BeMagnetic)
		{
			if(DefaultPlay || SpeedPlay || ExternPlay)
			{
				// Each collider tagged Coin within MagnetRange is told to move toward this
				// transform.
				Collider[] colls = Physics.OverlapSphere(this.transform.position, MagnetRange);
				
				for(int i = 0; i < colls.Length; i++)
				{
					if(colls[i].gameObject.CompareTag("Coin"))
					{
						colls[i].GetComponent<Coin>().Move(this.transform);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Single jump: it adds upward speed only while jumping is false.
	/// </summary>
	void Jump()
	{
		// Jump
		if(!jumping)
		{
			rigidbody.velocity += Vector3.up * jumpSpeed;
			jumping = true;
		}
	}
	
	/// <summary>
	/// Pushes the player down while in the air. jumping stays true until the ground ray hits.
	/// </summary>
	void Down()
	{
		if(jumping)
		{
			rigidbody.velocity += -Vector3.up * jumpSpeed;
		}
	}
	
	void A() // Goes left or jumps or rotate
	{
		if(DefaultPlay && AllowRotation && RotIndexCur == RotIndexNew)
		{
			// In default mode the input starts a gravity rotation one step left, with a small hop,
			// once the last rotation has ended.
			rigidbody.velocity += Vector3.up * jumpSpeed/2.5f; // Make you move to left
			RotIndexNew--; // Move camera and game
			PosIndex = 2; // Set the only two position to go
		}
		
		if(SpeedPlay && AllowRotation)
		{
			// From lane 3 or 2, steps one lane left by moveby. Only from lane 1 does the input
			// start a leftward rotation, and only when no rotation is running.
			if(PosIndex >= 2)
			{
				PosIndex--; // Change position
				
				Vector3 t = this.transform.position;
				t.x -= moveby;
				this.transform.position = t;
			}
			
			else if(PosIndex == 1 && RotIndexCur == RotIndexNew) // Jump and rotate to the left
			{
				rigidbody.velocity += Vector3.up * jumpSpeed/4; // Make you move to left
				RotIndexNew--; // Move camera and game
				PosIndex = 2;
			}
		}
	}
	
	void D() // Goes right or jumps or rotate
	{
		if(DefaultPlay && AllowRotation && RotIndexCur == RotIndexNew)
		{
			rigidbody.velocity += Vector3.up * jumpSpeed/2.5f; // Make you move to right
			RotIndexNew++; // Move camera and game
			PosIndex = 2; // Set the only two position to go
		}
		
		if(SpeedPlay && AllowRotation)
		{
			// Mirror of A: from lane 1 or 2 it steps right. From lane 3 it starts a rightward
			// rotation and recentres to lane 2.
			if(PosIndex <= 2)
			{
				PosIndex++; // Change position
				
				Vector3 t = this.transform.position;
				t.x += moveby;
				this.transform.position = t;
			}
			
			else if(PosIndex == 3 && RotIndexCur == RotIndexNew) // Jump and rotate to right
			{
				rigidbody.velocity += Vector3.up * jumpSpeed/4; // Make you move to right
				RotIndexNew++; // Move camera and game
				PosIndex = 2;
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// The Death tag bypasses GameOver, so neither the shield nor revives help. A Wall counts
		// only before a loss, and Fire has no such check.
		if(other.CompareTag("Death"))
		{
			YouLost = true;
			Revives = 0;
			Die(CauseHole);
		}
		
		if(other.CompareTag("Wall") && !YouLost)
		{
			GameOver(CauseWall);
		}
		
		if(other.CompareTag("Fire"))
		{
			GameOver(CauseFire);
		}
		
		if(other.CompareTag("Coin"))
		{
			// AllowChange is opened only around AddAmount. Each coin adds 2 to CoinManager while
			// SessionCoins counts 1, which matches BuyItem removing Cost*2.
			CM.AllowChange = true;
			CM.AddAmount(2);
			CM.AllowChange = false;
			
			SessionCoins++;
			
			gm.GetComponent<ObstaclesSpawner>().CollectedCoins = SessionCoins;
			
			audio.PlayOneShot(CoinSound);
			
			if(DefaultPlay)
			{
				Instantiate(CoinPickupEffect, this.transform.position + new Vector3(0, 0, 1), Quaternion.Euler(new Vector3(-45, 0, 0)));
			}
			else if(SpeedPlay)
			{
				Instantiate(CoinPickupEffect, this.transform.position, Quaternion.identity);
			}
			
			GuiCoins.text = SessionCoins + "$";
		}
	}
	
	void GameOver(int cause)
	{
		// An active shield absorbs the hit without spending a revive.
		if(gm.GetComponent<ObstaclesSpawner>().ShieldIsOn)
			return;
		
		Revives--;
		
		if(Revives < 0)
		{
			// Each known cause goes to Die unchanged, so any other code does nothing.
			if(cause == CauseHole)
			{
				Die(CauseHole);
			}
			
			if(cause == CauseWall)
			{
				Die(CauseWall);
			}
			
			if(cause == CauseFire)
			{
				Die(CauseFire);
			}
		}
	}
	
	/// <summary>
	/// Ends the run: it flags the loss, notifies gm, hides this object and spawns a dead model
	/// chosen from storeMG.CurrentPlayerMesh.
	/// </summary>
	void Die(int cause)
	{
		YouLost = true;
		GameIsPaused = true;
		
		gm.SendMessage("OnGameOver");
		
		this.gameObject.SetActive(false);
		
		BeMagnetic = false;
		
		if(storeMG.CurrentPlayerMesh == "Default" || storeMG.CurrentPlayerMesh == string.Empty)
		{
			dead = Instantiate(DeadDefault, Animated.transform.position, Quaternion.Euler(-90, 180, 0)) as GameObject;
		}
		
		if(storeMG.CurrentPlayerMesh == "Pig")
		{
			dead = Instantiate(DeadPig, Animated.transform.position, Animated.transform.rotation) as GameObject;
		}
		
		if(storeMG.CurrentPlayerMesh == "Ball")
		{
			dead = Instantiate(DeadBall, Animated.transform.position, Animated.transform.rotation) as GameObject;
		}
		
		// The dead model starts with ten times the player's velocity. A wall adds 200 forward, and
		// fire adds 1050 and parents the flames so they travel with it.
		dead.rigidbody.velocity = this.rigidbody.velocity * 10;
		
		if(cause == CauseWall)
		{
			dead.rigidbody.AddForce(0, 0, 200);
		}
		
		if(cause == CauseFire)
		{
			GameObject fire = Instantiate(Flames, transform.position, transform.rotation) as GameObject;
			fire.transform.parent = dead.transform;
			dead.rigidbody.AddForce(0, 0, 1050);
		}
		
		tryagain.gameObject.SetActive(true);
		
		// Each death divides the volume by 1.5, so 1.0 becomes about 0.67.
		AudioListener.volume = AudioListener.volume / 1.50f; // Lower the volume
		if(DefaultPlay || ExternPlay)
		{
			DeadCameraRotator.gameObject.SetActive(true);
			DeadCameraRotator.Setup(dead);
		}
		
		PauseButton.SetActive(false);
		UnPauseButton.SetActive(false);
	}
	
	void ShowMenu()
	{
		PlayButton.SetActive(true);
		StoreButton.SetActive(true);
		ShowMainMenu = true;
		DoMainMenuAnimation = true;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// Runs for both values of pauseStatus, so returning to the app during a run also pauses
		// it.
		if(DefaultPlay || SpeedPlay || ExternPlay)
		{
			PauseTheGame();
		}
	}
	
	public void PauseTheGame()
	{
		GameIsPaused = true;
		PauseButton.SetActive(false);
		UnPauseButton.SetActive(true);
		Time.timeScale = 0f;
	}
	
	public void UnPauseTheGame()
	{
		GameIsPaused = false;
		PauseButton.SetActive(true);
		UnPauseButton.SetActive(false);
		Time.timeScale = 1;
	}
}
