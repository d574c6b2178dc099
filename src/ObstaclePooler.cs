/*
 * Keeps two pools of inactive obstacles, default and speed, under their parent objects, filled in
 * Start from randomly chosen prefabs. The getters return an inactive object for the caller to
 * place and activate, and add a new one when none is found and willGrow is set. Awake publishes
 * the instance in the static current, so callers can use it from then on, but the pools exist only
 * after Start. During speed play, FixedUpdate moves active speed obstacles by -Speed on their
 * local z and ramps Speed up, and ResetSpeed clears them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstaclePooler : MonoBehaviour {

    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake wins.
    /// </summary>
    public static ObstaclePooler current;

    public float Increment;

    public List<GameObject> DefaultPrefabs= new List<GameObject>();
    public List<GameObject> SpeedPrefabs = new List<GameObject>();
    public List<GameObject> ExternPrefabs = new List<GameObject>();

    public GameObject DefaultChoosen;
    public GameObject SpeedChoosen;
    public GameObject ExternChoosen;

    public int DefaultPooledAmount;
    public int SpeedPooledAmount = 20;

    private List<GameObject> DefaultMade;
    private List<GameObject> SpeedMade;
    private List<GameObject> ExternMade;

    public bool willGrow = true;

    public GameObject DefaultParent;
    public GameObject SpeedParent;

    public float Speed=1;

    public Player Player;

    void Awake()
    {
        current = this;
    }

	// Use this for initialization
	void Start () 
    {
        DefaultMade = new List<GameObject>();
        // Each slot picks its prefab at random, and objects are deactivated before parenting so
        // the pools start hidden.
        for (int i = 0; i < DefaultPooledAmount; i++)
        {
            DefaultChoosen = DefaultPrefabs[Random.Range(0, DefaultPrefabs.Count)];
            GameObject obj = (GameObject)Instantiate(DefaultChoosen);
            obj.SetActive(false);
            DefaultMade.Add(obj);
            obj.transform.parent = DefaultParent.transform;
        }

        SpeedMade = new List<GameObject>();
        for (int i = 0; i < SpeedPooledAmount; i++)
        {
            SpeedChoosen = SpeedPrefabs[Random.Range(0, SpeedPrefabs.Count)];
            GameObject obj = (GameObject)Instantiate(SpeedChoosen);
            obj.SetActive(false);
            SpeedMade.Add(obj);
            obj.transform.parent = SpeedParent.transform;
        }
	}

    /// <summary>
    /// The first inactive object is returned but not activated, so a second call before the caller
    /// activates it returns the same object.
    /// </summary>
    public GameObject GetPooledObjectSpeed()
    {
        for (int i = 0; i < SpeedMade.Count; i++)
        {
            if (!SpeedMade[i].activeInHierarchy)
            {
                return SpeedMade[i];
            }
        }

        if (willGrow)
        {
            // Unlike the objects made in Start, a grown object is not deactivated here.
            SpeedChoosen = SpeedPrefabs[Random.Range(0, SpeedPrefabs.Count)];
            GameObject obj = (GameObject)Instantiate(SpeedChoosen);
            obj.transform.parent = SpeedParent.transform;
            SpeedMade.Add(obj);
            return obj;
        }
        return null;
    }

    public GameObject GetPooledObjectDefault()
    {
        // Three random probes stand in for a full scan: if all three hit active objects, the pool
        // grows even when other slots are free. The integer Random.Range excludes
        // DefaultMade.Count, so indices stay in range, but the list must not be empty.
        int RandomChoice = Random.Range(0, DefaultMade.Count);
        if (!DefaultMade[RandomChoice].activeInHierarchy)
        {
            return DefaultMade[RandomChoice];
        }
        RandomChoice = Random.Range(0, DefaultMade.Count);
        if (!DefaultMade[RandomChoice].activeInHierarchy)
        {
            return DefaultMade[RandomChoice];
        }
        RandomChoice = Random.Range(0, DefaultMade.Count);
        if (!DefaultMade[RandomChoice].activeInHierarchy)
        {
            return DefaultMade[RandomChoice];
        }

        if (willGrow)
        {
            DefaultChoosen = DefaultPrefabs[Random.Range(0, DefaultPrefabs.Count)];
            GameObject obj = (GameObject)Instantiate(DefaultChoosen);
            obj.transform.parent = DefaultParent.transform;
            DefaultMade.Add(obj);
            return obj;
        }
        return null;
    }

    /// <summary>
    /// Scan-based variant: returns the first inactive default object, otherwise grows the pool like
    /// the other getters.
    /// </summary>
    public GameObject GetPooledObjectDefaultOLD()
    {
        for (int i = 0; i < DefaultMade.Count; i++)
        {
            if (!DefaultMade[i].activeInHierarchy)
            {
                return DefaultMade[i];
            }
        }

        if (willGrow)
        {
            DefaultChoosen = DefaultPrefabs[Random.Range(0, DefaultPrefabs.Count)];
            GameObject obj = (GameObject)Instantiate(DefaultChoosen);
            obj.transform.parent = DefaultParent.transform;
            DefaultMade.Add(obj);
            return obj;
        }
        return null;
    }

    void FixedUpdate()
    {
        // Movement runs in fixed steps. Speed rises by Increment/100000 per step: Increment 100
        // adds 0.001 per step, which is 0.05 per second at Unity's default 50 steps per second.
        if (Player.SpeedPlay)
        {
            foreach (GameObject obj in SpeedMade)
            {
                if (obj.activeInHierarchy)
                {
                    obj.transform.Translate(0, 0, -Speed);
                }
            }

            Speed += Increment / 100000;
        }
    }

    /// <summary>
    /// Moves every speed obstacle to the origin and deactivates it, freeing all of them for
    /// GetPooledObjectSpeed; Speed itself is left as it is.
    /// </summary>
    public void ResetSpeed()
    {
        for (int i = 0; i < SpeedMade.Count; i++)
        {
            SpeedMade[i].transform.position = Vector3.zero;
            SpeedMade[i].SetActive(false);
        }
    }
}
