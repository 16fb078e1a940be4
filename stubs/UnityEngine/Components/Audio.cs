// Stand-in for the engine (UnityEngine): sound clips and sources that only keep time (no output).

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create( string name, int lengthSamples, int channels, int frequency, bool stream )
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;

		[System.NonSerialized] private bool playing;
		[System.NonSerialized] private float time;

		// Until the clip's length has passed, or until Stop when looping.
		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null;
			time = 0f;
		}

		// One-shots do not count as playing.
		public void PlayOneShot( AudioClip clip ) { }

		public void PlayOneShot( AudioClip clip, float volumeScale ) { }

		public void Stop() { playing = false; }

		// Called by the frame loop after Update and coroutines, with the scaled frame time.
		internal static void Advance( float dt )
		{
			foreach( var a in EngineHost.Live<AudioSource>() ) {
				if( !a.playing ) continue;
				if( !a.enabled || a.clip == null ) { a.playing = false; continue; }
				a.time += dt * Mathf.Abs(a.pitch);
				if( !a.loop && a.time >= a.clip.length ) a.playing = false;
			}
		}
	}
}
