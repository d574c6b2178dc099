using UnityEngine;

/// <summary>
/// The death camera. Setup gives it the corpse, which it then keeps turned to.
/// </summary>
public class DeadFollowingCam : MonoBehaviour
{
	private Transform Target;
	
	public void Setup(GameObject dead)
	{
		Target = dead.transform;
	}
	
	void Update()
	{
		if(Target)
		{
			transform.rotation = Quaternion.LookRotation(Target.position - transform.position);
		}
	}
}
