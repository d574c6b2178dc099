/*
 * When the player enters the trigger, this plays its opening animations, waits w seconds, then
 * moves itself behind the spawner's last obstacle and returns the player to default play. After wb
 * plus two more seconds it stops and deactivates itself. While active it drifts toward negative z
 * each frame and keeps the camera trailing the player.
 */
using UnityEngine;
using System.Collections;

public class TransitionSpeedToDefault : MonoBehaviour {
	public GameObject PlayerParent;
	public Player Player;
	public GameObject MainCamera;
	public ObstaclesSpawner obsSpa;
	public float w;
	public float wb;
	public bool move = false;
	private void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			StartCoroutine(Do());
			animation.Play("Open1");
		}
	}
	private void OnEnable() {
		transform.position = new Vector3 (0, 50, 50);
		Player.rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
		move = true;
		Player.DefaultPlay = true;
	}
	private IEnumerator opn(){
		yield return new WaitForSeconds(0.5f);
		animation.Play("Open1");
	}
	private IEnumerator opnD(){
		yield return new WaitForSeconds(0.6f);
		animation.Play("Open2");
	}
	private IEnumerator Do() {
		StartCoroutine(opnD());
		yield return new WaitForSeconds(w);
		// Parenting the player first makes the teleport carry the player along; with
		// MaxDefaultObjs of 10 the offset is 12 * 8 = 96 units.
		Player.transform.parent = transform;
		transform.position = obsSpa.Last.transform.position - new Vector3(0, 0, (obsSpa.MaxDefaultObjs + 2) * 8);
		Player.transform.parent = PlayerParent.transform;
		Player.BackToDefault();
		yield return new WaitForSeconds(wb);
		StartCoroutine(Off());
	}
	private void Update(){
		if (move == true) {
			transform.Translate(0,0,-0.03f);
			// The camera keeps its x and sits 1.75 above and 3 behind the player.
			MainCamera.transform.position = new Vector3(MainCamera.transform.position.x, Player.transform.position.y + 1.75f, Player.transform.position.z - 3);
		}
	}
	private IEnumerator Off(){
		yield return new WaitForSeconds(2);
		move = false;
		gameObject.SetActive(false);
	}
}
