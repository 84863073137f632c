// Stand-in for Unity's audio: clips and sources keep state only, no sound is played.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>For the host: a clip of the given name and length in seconds.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		float vol = 1f, startedAt;
		bool playing;

		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }

		/// <summary>True from Play until Stop, the source is disabled, or a clip without loop has run
		/// its length (measured in game time).</summary>
		public bool isPlaying
		{
			get {
				if (playing && (!enabled || !gameObject.activeInHierarchy || clip == null || !loop && Time.time - startedAt >= clip.length))
					playing = false;
				return playing;
			}
		}

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) {
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			playing = clip != null;
			startedAt = Time.time;
		}

		public void Stop() { playing = false; }

		internal override void Woken()
		{
			if (playOnAwake && enabled) Play();
		}

		internal override void Copied() { playing = false; }
	}
}
