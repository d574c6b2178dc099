/*
 * Shows one Unity Ads video at startup, then loads the scene named in Level. Update polls each
 * frame until an ad is ready. On each frame it is not, it starts another Wait coroutine that calls
 * Go after delay. The ad result callback also calls Go, and goed makes only the first call load
 * the scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

class SplashScreen : MonoBehaviour
{
	private bool showed = false;
	private bool goed = false;
	
	public float delay = 4.0f;
	
	public string Level = "Game";
	
	void Awake()
	{
		if(Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize("YOUR_GAME_ID");
		} else {
			Debug.Log("Platform not supported");
		}
	}
	
	void Update()
	{
		if(!showed) 
		{
			if(Advertisement.isReady()) 
			{
				showed = true;
			
				ShowOptions options = new ShowOptions();
				options.pause = true;
				options.resultCallback = result => { CallBack(result.ToString()); };
        		Advertisement.Show(null, options);
				Debug.Log("Show");
			} 
			else 
			{
				StartCoroutine(Wait());
			}
		}
	}

	void CallBack(string result) 
	{
		Debug.Log(result);
		Go();
	}
		
	void Go()
	{
		Debug.Log("GO");
		if(!goed)
		{
			goed = true;
			Application.LoadLevel(Level);
			Destroy(this.gameObject);
		}
	}
	
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(delay);
		
		Go();
	}
}
