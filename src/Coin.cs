using UnityEngine;

/// <summary>
/// A coin. Move pulls it toward the runner (the magnet). It switches itself off when the runner
/// touches it, so its pool can hand it out again.
/// </summary>
public class Coin : MonoBehaviour
{
	public float PullSpeed = 20;
	
	public void Move(Transform target)
	{
		transform.position = Vector3.Lerp(transform.position, target.position, PullSpeed * Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			gameObject.SetActive(false);
		}
	}
}
