// Stand-in for Unity's sprites, renderer, camera, animator and audio: nothing is drawn or heard, each
// just holds what it is given, so the player can show it.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Bounds bounds { get; private set; }

		public Sprite(string name, Vector2 size)
		{
			this.name = name;
			bounds = new Bounds(Vector3.zero, size);
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// The last trigger set, for the player to show.
		/// </summary>
		public string trigger;

		public void SetTrigger(string name) { trigger = name; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		float playedAt = float.MinValue;

		public AudioClip clip { get; set; }

		public bool isPlaying { get { return clip != null && Engine.time < playedAt + clip.length; } }

		public void Play() { playedAt = Engine.time; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		/// <summary>
		/// The snapshot the mixer last moved to.
		/// </summary>
		public static AudioMixerSnapshot current;

		public AudioMixerSnapshot(string name) { this.name = name; }

		public void TransitionTo(float timeToReach) { current = this; }
	}
}
