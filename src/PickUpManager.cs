using UnityEngine;
using System.Collections.Generic; //permette di settare un pool di objs
using System.Collections; //per gestire la Corutine

/// <summary>
/// Keeps a pool of Coin copies under Parent, drops them on the current lane while speed play is
/// running, and scrolls active ones toward the camera.
/// </summary>
public class PickUpManager : MonoBehaviour {

	public static PickUpManager current;

	public GameObject Coin;
	public int pooledAmount;
	public bool willGrow;
	public GameObject Parent;

	public float Spawnwait;
	public int MinLength;
	public int MaxLength;

	List <GameObject> objs = new List<GameObject>();
	public List<Transform> SpawnPositions = new List<Transform>();
	public GameObject GotThis;

	public float Speed;
	public float Increment;
	public bool DefaultPlaying;
	public bool SpeedPlaying;
	public bool ExternPlay;

	public float ChangePosLag;
	public float ChangePosLag2;
	public bool ChangeLineNow;
	public bool B;

	public int length;
	Transform posizione;
	public int posIndex;
	public Vector3 DefaultCoinSpawn;


	// Use this for initialization
	void Awake () {
		current = this;
	}
	void Start () {
		for(int i = 0; i < pooledAmount; i++)
		{
			GameObject obj = (GameObject) Instantiate(Coin);
			obj.SetActive(false);
			objs.Add (obj);
			obj.transform.parent = Parent.transform;
		}
	// questo block mi rende il nuovo oggetto figlio dello stesso padre di quello di base ovvero 
	//the parent of the wall that spawns coin
	}

//CONTRARIO DI StartSpeedPlaying in pratica
	void StartDefaultPlaying()
	{
		DefaultPlaying = true;
	}
	void BackToDefault()
	{
		SpeedPlaying = false;
		DefaultPlaying = true;
		CancelInvoke("Spawn");
		StopAllCoroutines();
	}

	public void StartSpeedPlaying()
	{
		DefaultPlaying = false;
		// Picks the starting lane; SpawnPositions must not be empty.
		posIndex = Random.Range(0, SpawnPositions.Count);
		posizione = SpawnPositions[posIndex];
		SpeedPlaying = true;
		StartCoroutine(ChangeLine());
		// Spawns twice as often as Spawnwait; with Spawnwait 1 a coin appears every 0.5 s.
		InvokeRepeating("Spawn", Spawnwait/2, Spawnwait/2);
	}
	public void GetPooledObject()
	{
		// The result goes through GotThis; it stays null when the pool is full and willGrow is
		// false.
		GotThis = null;
		for(int i = 0; i < objs.Count; i++)
		{
			if(!objs[i].activeInHierarchy)
			{
				GotThis = objs[i];
				return;
			}
		}

		if(willGrow)
		{
			GameObject obj =  (GameObject) Instantiate(Coin);
			obj.transform.parent = Parent.transform;
			objs.Add (obj);
			GotThis = obj;
		}
	}


	IEnumerator ChangeLine() 
	{
		B = false;
		

		// B is false for this wait, so Spawn places nothing while the lane changes.
		yield return new WaitForSeconds(ChangePosLag);
		// The lane moves one step inward at either edge, else by -1, 0 or +1, so the index stays
		// in range. A single lane stays put.
		if(posIndex <= 0 && SpawnPositions.Count > 1)
		{
			posIndex ++;
		}
		else if(0 < posIndex && posIndex < SpawnPositions.Count - 1)
		{
			posIndex += Random.Range(-1, 2);
		}
		else if(posIndex == SpawnPositions.Count - 1 && posIndex > 0)
		{
			posIndex --;
		}
		posizione = SpawnPositions[posIndex];
		B = true;

		yield return new WaitForSeconds(ChangePosLag2);
			

		// Starts a fresh copy of itself instead of looping, so the lane keeps changing until the
		// coroutines are stopped.
		StartCoroutine(ChangeLine());

	}
	void Spawn () 
	{
	if(!SpeedPlaying)
		{
			return;
		}

		if(B){

		//prendi il pubblico object e gli assegni una name
			GetPooledObject();

			if(GotThis == null) return;

			GotThis.transform.position = posizione.position;
			GotThis.transform.rotation = posizione.rotation;

		//rendi prefab game active
			GotThis.SetActive (true);  
			
		}

	
	}
	
	void FixedUpdate()
	{
		if(SpeedPlaying)
		{
			// Speed rises by Increment/100000 per physics step; Increment 100 adds 0.001 each
			// step.
			Speed = Speed + (Increment/100000);
			foreach(GameObject obj in objs)
			{
				if(obj.activeInHierarchy)
				{
					obj.transform.Translate(0,0,-Speed);		
				}
			}
		}
	}
	public void SpawnDefault()
	{
		GetPooledObject();

			if(GotThis == null) return;

			// Random.Range with ints gives -1, 0 or 1 on each axis, ten units ahead.
			GotThis.transform.position = new Vector3(Random.Range(-1, 2), Random.Range(-1, 2), 10); //random position to the inactive prefab

		//rendi prefab game active
			GotThis.SetActive (true);  
	}

}
