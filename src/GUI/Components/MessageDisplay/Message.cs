/*
 * Holds the settings for one on-screen message: the sprite or content object, its scale, its
 * fade-in and fade-out times, how long it stays fully visible, and optional pulsing. The
 * constructors set either sprite or content, and can also set duration. Every other field keeps
 * its default until it is assigned.
 */
namespace ZombieShooterXXL.GUI.Components.MessageDisplay
{
    using UnityEngine;

    public class Message
    {        
        public Sprite sprite;
        public GameObject content;
        public bool pulsate;
        /// <summary>
        /// MessageDisplay copies this to its transform's localScale when the message starts.
        /// </summary>
        public Vector3 scale = Vector3.one;
        public float fadeInTime = 0.05f;
        public float fadeOutTime = 1.0f;
        public float duration = 1.5f;
        public float pulsateSpeed = 2.0f;
        
        public Message(Sprite sprite)
        {
            this.sprite = sprite;
        }

        public Message(GameObject content)
        {
            this.content = content;
        }

        public Message(Sprite sprite, float duration)
        {
            this.sprite = sprite;
            this.duration = duration;
        }

        public Message(GameObject content, float duration)
        {
            this.content = content;
            this.duration = duration;
        }

        public void SetContent(GameObject content)
        {
            this.content = content;
        }

        /// <summary>
        /// Turns pulsing on. desiredTime replaces duration, which the display passes to
        /// Fader.Pulsate as the pulse length instead of using it as a hold time.
        /// </summary>
        public void SetPulsate(float speed, float desiredTime)
        {
            this.pulsate = true;
            this.pulsateSpeed = speed;
            this.duration = desiredTime;
        }
    }
}
