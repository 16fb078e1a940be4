using UnityEngine;

namespace ZombieShooterXXL.GUI
{
    /// <summary>
    /// Enter and leave animation of a menu: its scale grows from zero when it is enabled and
    /// shrinks to zero before it is switched off. Runs on real time, so it plays while paused.
    /// </summary>
    public class GuiAnimation : MonoBehaviour
    {
        public delegate void LeaveAnimationFinishedHandler();

        public event LeaveAnimationFinishedHandler onLeaveAnimationFinished;

        /// <summary>
        /// Length of each animation in real seconds.
        /// </summary>
        public float duration = 0.25f;

        private Vector3 scale;
        private bool isScaleStored;
        private bool isEntering;
        private bool isLeaving;
        private float startTime;

        /// <summary>
        /// Switches the menu on and plays the enter animation.
        /// </summary>
        public void Enable()
        {
            StoreScale();
            isLeaving = false;
            isEntering = true;
            startTime = Time.realtimeSinceStartup;

            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Plays the leave animation, then switches the menu off and raises
        /// onLeaveAnimationFinished.
        /// </summary>
        public void Disable()
        {
            StoreScale();
            isEntering = false;
            isLeaving = true;
            startTime = Time.realtimeSinceStartup;

            // An inactive menu gets no Update, so it leaves at once.
            if (!gameObject.activeInHierarchy)
                FinishLeave();
        }

        private void Update()
        {
            if (!isEntering && !isLeaving)
                return;

            float progress = duration > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / duration) : 1f;

            if (isEntering)
            {
                transform.localScale = scale * progress;
                if (progress >= 1f)
                    isEntering = false;
            }
            else
            {
                transform.localScale = scale * (1f - progress);
                if (progress >= 1f)
                    FinishLeave();
            }
        }

        private void OnDisable()
        {
            // Switched off by someone else mid-animation: the menu keeps its full size.
            if (isEntering || isLeaving)
            {
                isEntering = false;
                isLeaving = false;
                transform.localScale = scale;
            }
        }

        private void StoreScale()
        {
            // The menu's own scale is taken before any animation changes it.
            if (isScaleStored)
                return;

            scale = transform.localScale;
            isScaleStored = true;
        }

        private void FinishLeave()
        {
            isLeaving = false;
            gameObject.SetActive(false);
            transform.localScale = scale;

            if (onLeaveAnimationFinished != null)
                onLeaveAnimationFinished();
        }
    }
}
