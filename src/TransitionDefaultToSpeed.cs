using UnityEngine;

/// <summary>
/// The gate of a speed gate piece on the default track. When the runner enters it, the runner, the
/// obstacle spawner and the pickup manager switch to speed mode, and the gate switches itself off
/// so the runner does not take it again on its way back.
/// </summary>
public class TransitionDefaultToSpeed : MonoBehaviour {
	private void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			Player player = other.GetComponent<Player>();
			player.StartSpeed();
			player.gm.GetComponent<ObstaclesSpawner>().StartSpeedPlaying();
			PickUpManager.current.StartSpeedPlaying();
			gameObject.SetActive(false);
		}
	}
}
