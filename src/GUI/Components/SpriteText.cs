/*
 * Renders a string as a row of child sprites looked up in a SpriteFont, with shared spacing,
 * alignment and opacity. Changing Text, or a Refresh that finds text differing from currentText,
 * clears the children and lays out one new SpriteRenderer per character the font knows. Alpha is
 * then reapplied to every tracked renderer. currentText and currentAlpha record what was last
 * drawn, so Refresh redoes only the parts that changed.
 */
namespace ZombieShooterXXL.GUI.Components
{
    using System.Collections.Generic;
    using UnityEngine;
    using ZombieShooterXXL.GUI.Font;

    /// <summary>
    /// A component that renders and updates an image resembling the passed text
    /// </summary>
    [ExecuteInEditMode]
    public class SpriteText : GuiComponent
    {
        /// <summary>
        /// The last text actually laid out. Refresh compares it with text to detect edits.
        /// </summary>
        [HideInInspector]
        public string currentText;
        private float currentAlpha;
        /// <summary>
        /// The renderers whose color SetAlpha rewrites. ClearText empties this list and UpdateText
        /// fills it.
        /// </summary>
        private List<SpriteRenderer> spriteRenderers;

        #region Public variables

        public string text;
        public SpriteFont spriteFont;
        public float spacing = 0.01f;
        public FontAlign fontAlign = FontAlign.Right;

        [Range(0.0f, 1.0f)]
        public float alpha = 1.0f;

        #endregion

        #region Accessors

        public string Text
        {
            get { return this.text; }
            set
            {
                // Assigning the same string again skips the rebuild, so setting Text every frame
                // costs nothing.
                if (this.text != value)
                {
                    this.text = value;
                    this.UpdateText();
                }
            }
        }

        public float Alpha
        {
            get { return this.alpha; }
            set { this.SetAlpha(value); }
        }

        #endregion

        protected override void Initialize()
        {
            // Picks up renderers that already sit under this object, so alpha also reaches sprites
            // laid out before initialization.
            this.spriteRenderers = new List<SpriteRenderer>(this.GetComponentsInChildren<SpriteRenderer>());
        }

        [ContextMenu("Refresh")]
        public override void Refresh()
        {
            base.Refresh();

            if (this.text != this.currentText)
                this.UpdateText();

            if (this.alpha != this.currentAlpha)
                this.UpdateAlpha();
        }

        [ContextMenu("Update text")]
        public void UpdateText()
        {
            if (this.spriteFont == null)
            {
                Debug.LogWarning("Can't visualize number: no associated NumberFont found.");
                return;
            }

            this.ClearText();
            var sprites = this.spriteFont.GetSprites(this.text);

            if (sprites == null)
                return;

            var currentWidth = 0f;
            // The alignment's numeric value is used as a direction. A value of -1 walks the
            // characters from last to first and builds leftward, so the text ends at the origin.
            // Any other value walks forward and scales every offset by that value.
            var alignMod = (int)this.fontAlign;

            for (var i = 0; i < sprites.Count; i++)
            {
                var count = alignMod == -1 ? sprites.Count - 1 - i : i;

                var sprite = sprites[count];

                var size = sprite.bounds.size;
                // Example with alignMod -1, a last sprite 0.3 wide, one before it 0.2 wide, and
                // spacing 0.01. The last sprite is centred at -0.15, and currentWidth becomes
                // -0.31. The sprite before it is then centred at -0.31 - 0.1 = -0.41.
                var offset = alignMod * (size.x / 2f);
                var spritePosition = new Vector3(currentWidth + offset, 0f, 0f);
                var go = new GameObject();
                go.transform.parent = this.transform;
                go.transform.localPosition = spritePosition;
                go.transform.rotation = this.transform.rotation;
                go.transform.localScale = Vector3.one;
                var spriteRenderer = go.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = sprite;
                this.spriteRenderers.Add(spriteRenderer);

                currentWidth += alignMod * size.x;
                currentWidth += alignMod * this.spacing;
            }

            // Alpha is applied after the loop because new renderers start fully opaque.
            this.UpdateAlpha();
            this.currentText = this.text;
        }

        private void SetAlpha(float alpha)
        {
            // Alpha can be set before Initialize has run, so the list is built on demand.
            if (this.spriteRenderers == null)
                this.Initialize();

            this.alpha = alpha;
            this.currentAlpha = alpha;
            foreach (var renderer in this.spriteRenderers)
            {
                var col = renderer.color;
                col.a = alpha;
                renderer.color = col;
            }
        }

        private void UpdateAlpha()
        {
            // Going through the property keeps currentAlpha in step with the renderers.
            this.Alpha = this.alpha;
        }

        public void ClearText()
        {
            this.DestroyChildren();
            this.spriteRenderers = new List<SpriteRenderer>();
        }
    }
}
