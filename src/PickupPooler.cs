/*
 * Keeps a pool of pickups made from randomly chosen prefabs under Parent. It hands out the first
 * inactive one, or a new one if growing is allowed. Each physics step it moves every active one
 * along local -z at a slowly rising speed. Callers activate what they get, and an object becomes
 * reusable once deactivated.
 */
using UnityEngine;
using System.Collections.Generic; //permette di settare un pool di objs

public class PickupPooler : MonoBehaviour {

	public static PickupPooler current;

	public List<GameObject> Prefabs = new List<GameObject>();
	public float Increment;
	public GameObject Choosen;
	public int pooledAmount = 20;
	public bool willGrow = true;
	public float Speed = 1f;

	List<GameObject> objs;
	public GameObject Parent;

	// Use this for initialization
	void Awake () {
		current = this;
	}
	void Start () {
		objs = new List<GameObject>();
		for(int i = 0; i < pooledAmount; i++)
		{
			// Each instance picks its own prefab, so the pool mixes types. Prefabs must not be
			// empty or the index throws.
			Choosen = Prefabs[Random.Range(0, Prefabs.Count)];
			GameObject obj = (GameObject) Instantiate(Choosen);
			obj.SetActive(false);
			objs.Add (obj);
			obj.transform.parent = Parent.transform;
		}
		
	}
	
	/// <summary>
	/// The returned object is still inactive. The method returns null when all are busy and
	/// willGrow is false.
	/// </summary>
	public GameObject GetPooledObject()
	{
		for(int i = 0; i < objs.Count; i++)
		{
			if(!objs[i].activeInHierarchy)
			{
				return objs[i];
			}
		}

		if(willGrow)
		{
			Choosen = Prefabs[Random.Range(0, Prefabs.Count)];
			GameObject obj = (GameObject) Instantiate(Choosen);
			obj.transform.parent = Parent.transform;
			objs.Add (obj);
			return obj;
		}
		return null;
	}


	void FixedUpdate()
	{
		foreach(GameObject obj in objs)
		{
			if(obj.activeInHierarchy)
			{
				obj.transform.Translate(0,0,-Speed);
			}
		}
		// Speed is units per fixed step. An Increment of 5 adds 0.00005 each step, or 0.05 after
		// 1000 steps.
		Speed = Speed + (Increment/100000);
	}
}
