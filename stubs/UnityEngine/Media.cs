// Stand-in for Unity: cameras, animation, sound, renderers and GUI elements. Nothing is drawn or played;
// each keeps what the game's scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	/// Play remembers the clip.
	public class Animation : Behaviour
	{
		public string clip;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void Play(string animation) { clip = animation; }

		public AnimationState this[string name]
		{
			get
			{
				if(!states.ContainsKey(name))
					states[name] = new AnimationState();
				return states[name];
			}
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Shader shader;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	/// Covers a box centred on its transform's x and y (viewport, 0 to 1), its localScale the size.
	public class GUITexture : Behaviour
	{
		public bool HitTest(Vector3 screenPosition)
		{
			if(!enabled || !gameObject.activeInHierarchy)
				return false;
			Vector3 p = transform.position, s = transform.localScale;
			return Mathf.Abs(screenPosition.x / Screen.width - p.x) <= s.x / 2 && Mathf.Abs(screenPosition.y / Screen.height - p.y) <= s.y / 2;
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}
}
