using UnityEngine;
using ZombieShooterXXL.GUI.Components;

namespace ZombieShooterXXL.GUI.Effects
{
	/// <summary>
	/// Fades the SpriteRenderers, SpriteTexts and TextMeshes of its object and children in, out
	/// or in pulses.
	/// </summary>
	public class Fader : MonoBehaviour
	{
		public delegate void FadeFinishedHandler(Fader sender);

		public enum FadeOutAction { None, Deactivate }

		private enum FadeMode { None, FadeIn, FadeOut, Pulsate }

		public event FadeFinishedHandler OnFadeInFinished;
		public event FadeFinishedHandler OnFadeOutFinished;

		/// <summary>
		/// Deactivate switches the object off when a fade-out ends.
		/// </summary>
		public FadeOutAction fadeOutAction = FadeOutAction.None;

		private float alpha = 1f;
		private FadeMode mode = FadeMode.None;
		private float duration;
		private float period;
		private float elapsed;
		private bool startVisible;
		private bool endVisible;

		public float Alpha
		{
			get { return alpha; }
			set { SetAlpha(value); }
		}

		/// <summary>
		/// Alpha goes from 0 to 1 over time seconds.
		/// </summary>
		public void FadeIn(float time)
		{
			StartFade(FadeMode.FadeIn, time);
			SetAlpha(0f);
		}

		/// <summary>
		/// Alpha goes from 1 to 0 over time seconds.
		/// </summary>
		public void FadeOut(float time)
		{
			StartFade(FadeMode.FadeOut, time);
			SetAlpha(1f);
		}

		/// <summary>
		/// Alpha rises and falls once a period for duration seconds, starting and ending visible or
		/// hidden as the flags say. Ending hidden counts as a fade-out, ending visible as a fade-in.
		/// </summary>
		public void Pulsate(float duration, float period, bool startVisible, bool endVisible)
		{
			StartFade(FadeMode.Pulsate, duration);
			this.period = period;
			this.startVisible = startVisible;
			this.endVisible = endVisible;
			SetAlpha(startVisible ? 1f : 0f);
		}

		/// <summary>
		/// Stops the running fade; alpha stays where it is and no event is raised.
		/// </summary>
		public void Stop()
		{
			mode = FadeMode.None;
		}

		private void StartFade(FadeMode newMode, float time)
		{
			mode = newMode;
			duration = time;
			elapsed = 0f;
		}

		private void Update()
		{
			if (mode == FadeMode.None)
				return;

			elapsed += Time.deltaTime;
			bool finished = elapsed >= duration;

			switch (mode)
			{
				case FadeMode.FadeIn:
					if (finished)
						FinishFadeIn();
					else
						SetAlpha(elapsed / duration);
					break;
				case FadeMode.FadeOut:
					if (finished)
						FinishFadeOut();
					else
						SetAlpha(1f - elapsed / duration);
					break;
				case FadeMode.Pulsate:
					if (finished)
					{
						if (endVisible)
							FinishFadeIn();
						else
							FinishFadeOut();
					}
					else
					{
						// 0 at the start of each period, 1 halfway through.
						float wave = (1f - Mathf.Cos(2f * Mathf.PI * elapsed / period)) / 2f;
						SetAlpha(startVisible ? 1f - wave : wave);
					}
					break;
			}
		}

		private void FinishFadeIn()
		{
			mode = FadeMode.None;
			SetAlpha(1f);
			if (OnFadeInFinished != null)
				OnFadeInFinished(this);
		}

		private void FinishFadeOut()
		{
			mode = FadeMode.None;
			SetAlpha(0f);
			if (OnFadeOutFinished != null)
				OnFadeOutFinished(this);

			if (fadeOutAction == FadeOutAction.Deactivate)
				gameObject.SetActive(false);
		}

		private void SetAlpha(float newAlpha)
		{
			alpha = newAlpha;

			// Inactive children are included, so they show the right alpha when switched on.
			foreach (Component component in GetComponentsInChildren(typeof(SpriteRenderer), true))
			{
				var spriteRenderer = (SpriteRenderer)component;
				Color color = spriteRenderer.color;
				color.a = newAlpha;
				spriteRenderer.color = color;
			}

			foreach (Component component in GetComponentsInChildren(typeof(TextMesh), true))
			{
				var textMesh = (TextMesh)component;
				Color color = textMesh.color;
				color.a = newAlpha;
				textMesh.color = color;
			}

			foreach (Component component in GetComponentsInChildren(typeof(SpriteText), true))
			{
				((SpriteText)component).Alpha = newAlpha;
			}
		}
	}
}
