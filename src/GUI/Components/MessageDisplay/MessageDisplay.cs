/*
 * Shows queued sprite messages one at a time on this object's SpriteRenderer and drives their
 * opacity through the required Fader. ShowMessage only enqueues a message, and UpdateComponent
 * dequeues the next one whenever nothing is displaying. A normal message fades in; the fade-in
 * callback then starts a coroutine that waits for the message's duration and fades out. The
 * fade-out callback clears IsDisplaying so the next update can start the next message. The
 * Immediate variants first empty the queue and halt the fader and the coroutines.
 */
namespace ZombieShooterXXL.GUI.Components.MessageDisplay
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using ZombieShooterXXL.GUI.Effects;

    [RequireComponent(typeof(Fader))]
    [RequireComponent(typeof(SpriteRenderer))]
    public class MessageDisplay : GuiComponent
    {
        private const float maxAlpha = 1.0f;
        
        public bool IsDisplaying { get; private set; }

        private SpriteRenderer spriteRenderer;
        private Fader fader;
        private Message currentMessage;
        private Queue<Message> messages = new Queue<Message>();

        #region Initialization

        protected override void Initialize()
        {
            this.spriteRenderer = this.GetComponent<SpriteRenderer>();
            this.spriteRenderer.sprite = null;

            this.fader = this.GetComponent<Fader>();
            // These subscriptions are how the display learns that a fade has ended. Without the
            // fade-out one, IsDisplaying would stay true until a Reset and the queue would stall.
            this.fader.OnFadeInFinished += new Fader.FadeFinishedHandler(this.OnFadeInFinished);
            this.fader.OnFadeOutFinished += new Fader.FadeFinishedHandler(this.OnFadeOutFinished);
            // The display starts fully transparent, so nothing shows before the first message.
            this.fader.Alpha = 0.0f;
        }

        #endregion

        #region Update

        protected override void UpdateComponent()
        {
            // Only one message runs at a time. A new one starts only after Release has cleared
            // IsDisplaying.
            if (this.IsDisplaying || this.messages.Count <= 0)
                return;

            this.NextMessage();
        }

        #endregion

        protected override void OnEnable()
        {
            base.OnEnable();
            // Stopping the fader and zeroing alpha leaves no half-finished fade visible after
            // enabling or disabling. Queued messages stay in the queue.
            this.fader.Stop();
            this.fader.Alpha = 0.0f;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            this.fader.Stop();
            this.fader.Alpha = 0.0f;
        }

        private void NextMessage()
        {
            if (this.messages.Count == 0)
                return;

            this.currentMessage = this.messages.Dequeue();

            this.transform.localScale = this.currentMessage.scale;
            this.spriteRenderer.sprite = this.currentMessage.sprite;

            this.IsDisplaying = true;
            // Alpha is reset before each message, so it starts invisible even if the previous
            // message was cut off by a Reset.
            this.fader.Alpha = 0.0f;

            // A pulsing message hands its duration and pulsateSpeed to the fader instead of fading
            // in.
            if (this.currentMessage.pulsate)
                this.fader.Pulsate(this.currentMessage.duration, this.currentMessage.pulsateSpeed, false, false);
            else
                this.fader.FadeIn(this.currentMessage.fadeInTime);
        }

        
        private void OnFadeInFinished(Fader sender)
        {
            this.StartCoroutine(this.UpdateInterval());
        }

        private void OnFadeOutFinished(Fader sender)
        {
            this.Release();
        }

        private void OnPulsateFinished(Fader sender)
        {
            this.Release();
        }

        /// <summary>
        /// Holds the message at full opacity for its duration before fading out. With the defaults,
        /// the message is visible for about 0.05 + 1.5 + 1.0 = 2.55 seconds.
        /// </summary>
        private IEnumerator UpdateInterval()
        {
            yield return new WaitForSeconds(this.currentMessage.duration);
            this.fader.FadeOut(this.currentMessage.fadeOutTime);
        }

        private void Release()
        {
            this.IsDisplaying = false;
        }

        #region Public Methods

        public void ShowSprite(Sprite sprite)
        {
            var message = new Message(sprite);
            this.ShowMessage(message);
        }

        public void ShowSpriteImmediate(Sprite sprite)
        {
            this.Reset();
            this.ShowSprite(sprite);
        }

        public void ShowMessage(Message message)
        {
            this.messages.Enqueue(message);
        }

        public void ShowMessageImmediate(Message message)
        {
            this.Reset();
            this.ShowMessage(message);
        }

        #endregion

        /// <summary>
        /// Cancels any pending hold coroutine and fade, drops every queued message and clears
        /// IsDisplaying. A message enqueued right afterwards therefore starts on the next update.
        /// </summary>
        private void Reset()
        {
            this.StopAllCoroutines();
            this.fader.Stop();

            this.messages.Clear();
            this.Release();
        }
    }
}
