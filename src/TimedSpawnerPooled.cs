/*
 * After a first wait, and every wait seconds from then on, takes an object from PickupPooler and
 * activates it at SpawnPos's position and rotation. A null from the pool skips that tick.
 */
using UnityEngine;

public class TimedSpawnerPooled : MonoBehaviour
{
	public Transform SpawnPos;
	
	public float wait = 3.0f;
	
	void Start()
	{
		InvokeRepeating("Spawn", wait, wait);
	}
	
	void Spawn()
	{ 	
		GameObject go = PickupPooler.current.GetPooledObject();
		if(go == null)
			return;
			
		go.transform.position = SpawnPos.transform.position;
		go.transform.rotation = SpawnPos.transform.rotation;

		go.SetActive(true);		
	}
}
