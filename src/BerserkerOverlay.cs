/*
 * Runs a timed berserker screen effect. ActivateBerserker starts the UpdateBerserker coroutine,
 * which fades in the left and right edge faders, pulsates the overlay and turns on camera jitter
 * and rumble. After the duration it fades the edges out, turns the jitter off and deactivates the
 * object. The coroutine handle doubles as the "showing" flag. isFadingOut is shared between the
 * coroutine and ActivateBerserker, so a call made during the fade-out fades back in, while a call
 * made during the visible phase skips a second fade-in.
 */
using System.Collections;
using UnityEngine;
using ZombieShooterXXL.Effects;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.GUI.Effects;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Tools;

/// <summary>
/// Overlay shown at the screen edges while berserker mode is active.
/// </summary>
public class BerserkerOverlay : GuiComponent
{
    public bool IsShowing
    {
        // Set from StartCoroutine until the coroutine clears it at its end or Reset clears it.
        get { return coroutine != null; }
    }

    public float fadeDuration = 0.5f;

    /// <summary>
    /// The currently running pulsate coroutine.
    /// </summary>
    private Coroutine coroutine;

    private Transform left;
    private Transform right;
    private Transform overlay;

    private Fader faderLeft;
    private Fader faderRight;
    private Fader faderOverlay;

    private bool isFadingOut;

    protected override void Initialize()
    {
        // Requires children named Left, Right and Overlay; the edge faders sit on the first child
        // of Left and Right.
        left = transform.FindChild("Left");
        right = transform.FindChild("Right");
        overlay = transform.FindChild("Overlay");

        faderLeft = left.GetChild(0).GetComponent<Fader>();
        faderRight = right.GetChild(0).GetComponent<Fader>();
        faderOverlay = overlay.GetComponent<Fader>();
    }

    public void ActivateBerserker(float duration)
    {
        // The object deactivates itself at the end of each run, and Unity cannot start a coroutine
        // on an inactive GameObject.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        bool showFadeIn = true;

        if (IsShowing)
        {
            // Reset running coroutine
            Reset();

            // If we're fading out, we can just fade back in
            showFadeIn = isFadingOut;
            isFadingOut = false;
        }

        coroutine = StartCoroutine(UpdateBerserker(duration, showFadeIn));
    }

    private IEnumerator UpdateBerserker(float duration, bool showFadeIn)
    {
        faderLeft.fadeOutAction = Fader.FadeOutAction.None;
        faderRight.fadeOutAction = Fader.FadeOutAction.None;

        if(showFadeIn)
        {
            faderLeft.FadeIn(fadeDuration);
            faderRight.FadeIn(fadeDuration);
        }

        // Pulsate overlay
        faderOverlay.Pulsate(duration, 2f, false, false);

        // Activate camera jittering
        var jitter = GameManager.Instance.MainCamera.GetComponent<Jitter>();
        jitter.enabled = true;

        var cam = GameManager.Instance.MainCamera.GetComponent<MouseLook>();
        cam.Rumble(0.2f, duration, 20f);

        // Visible time is duration plus fadeDuration, e.g. 10 s + 0.5 s = 10.5 s for the
        // context-menu test.
        yield return new WaitForSeconds(duration);

        faderLeft.FadeOut(fadeDuration);
        faderRight.FadeOut(fadeDuration);

        isFadingOut = true;
        yield return new WaitForSeconds(fadeDuration);
        isFadingOut = false;

        jitter.enabled = false;
        jitter.ResetPosition();

        // Cleared before deactivating so IsShowing reads false once the effect has ended.
        coroutine = null;

        gameObject.SetActive(false);
    }

    private void Reset()
    {
        StopAllCoroutines();
        coroutine = null;
    }

    [ContextMenu("Berserker test")]
    public void BerTest()
    {
        ActivateBerserker(10f);
    }

}
