/*
 * Plays one clip from a list on the attached AudioSource, chosen at random or in cycling order,
 * and plays once on every enable when playOnAwake is set. Does nothing when audio is missing or
 * disabled or the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
namespace ZombieShooterXXL.Tools.Audio
{
	public class AudioClipSwitcher : MonoBehaviour
	{
		public bool playOnAwake;
		public bool playRandomClip;
		public List<AudioClip> clips;

		int currentIndex;

		void OnEnable()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		#region Public methods
		public void Play()
		{
			if (audio == null || !audio.enabled || clips.Count == 0)
			{
				return;
			}

			audio.clip = playRandomClip ? GetRandomClip() : GetNextClip();
			audio.Play();
		}
		#endregion

		#region Utility methods
		#region Get clips
		private AudioClip GetRandomClip()
		{
			if (clips.Count < 0)
			{
				return null;
			}

			int index = Random.Range(0, clips.Count);
			return clips[index];
		}

		private AudioClip GetNextClip()
		{
			// Advances before reading and wraps past the end to 0; with three clips, calls return
			// indexes 1, 2, 0, 1.
			if (++currentIndex > clips.Count - 1)
			{
				currentIndex = 0;
			}

			return clips[currentIndex];
		}
		#endregion
		#endregion
	}
}
