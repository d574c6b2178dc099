using UnityEngine;

/// <summary>
/// Steering by swipes: StartPlaying turns it on and StartStoring turns it off. While on, a touch
/// that ends at least MinSwipe pixels from where it began sends the runner A (left), D (right),
/// Jump (up) or Down (down).
/// </summary>
public class TouchInput : MonoBehaviour
{
	public GameObject Player;
	public float MinSwipe = 50;
	
	private bool Steering;
	private bool Swiping;
	private Vector2 StartPos;
	
	void StartPlaying()
	{
		Steering = true;
	}
	
	void StartStoring()
	{
		Steering = false;
	}
	
	void Update()
	{
		if(!Steering || Input.touchCount == 0)
		{
			return;
		}
		
		Touch touch = Input.GetTouch(0);
		
		if(touch.phase == TouchPhase.Began)
		{
			StartPos = touch.position;
			Swiping = true;
		}
		
		else if(touch.phase == TouchPhase.Ended && Swiping)
		{
			Swiping = false;
			Vector2 swipe = touch.position - StartPos;
			
			if(swipe.magnitude < MinSwipe)
			{
				return;
			}
			
			if(Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
			{
				Player.SendMessage(swipe.x < 0 ? "A" : "D");
			}
			else
			{
				Player.SendMessage(swipe.y > 0 ? "Jump" : "Down");
			}
		}
	}
}
