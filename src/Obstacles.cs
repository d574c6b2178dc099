/*
 * Makes MaxObjs random prefab instances at SpawnPos under Parent in Awake. Every frame it then
 * moves each one still alive by -GameSpeed/2 on its local z, a per-frame step not scaled by time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Obstacles : MonoBehaviour {

    public List<Transform> prefabs = new List<Transform>();
    public List<Transform> Objs = new List<Transform>();

    public int MaxObjs;
    public Transform SpawnPos;
    public Transform Parent;
    public float GameSpeed;

    public float Increment;
    public float Min;
	void Awake () 
    {
        for (int i = 0; i < MaxObjs; i++)
        {

            Transform ostacolo = Instantiate(prefabs[Random.Range(0, prefabs.Count)], SpawnPos.position, SpawnPos.rotation) as Transform;
            ostacolo.parent = Parent.transform;
            Objs.Add(ostacolo);
        }
	}

    void Update()
    {
        foreach (Transform t in Objs)
        {
            // The Unity bool check skips destroyed transforms still held in Objs.
            if (t)
            {
                t.Translate(0, 0, -GameSpeed / 2);
            }
        }
    }
	
}
