using UnityEngine;

/// <summary>
/// On each default track piece. Once the runner is a piece length past the piece's end, the piece
/// switches off and lowers ObstaclesSpawner.DefaultObjsAmount, so SpawnDefault lays the next one.
/// </summary>
public class TrackRecycler : MonoBehaviour {
	public float Length = 8;
	void Update() {
		Player runner = ObstaclePooler.current.Player;
		if (runner.transform.position.z > transform.position.z + Length * 2) {
			runner.gm.GetComponent<ObstaclesSpawner>().DefaultObjsAmount--;
			gameObject.SetActive(false);
		}
	}
}
