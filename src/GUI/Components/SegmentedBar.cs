/*
 * Draws a bar as a row of child sprites, one per segment, all using the same sprite. Setting
 * Segments, Refresh and Initialize all rebuild the children from the segment count. When no sprite
 * is assigned, nothing is rebuilt.
 */
namespace ZombieShooterXXL.GUI.Components
{
    using UnityEngine;
    
    [ExecuteInEditMode]
    [RequireComponent(typeof(SpriteRenderer))]
    public class SegmentedBar : GuiComponent
    {
        public Sprite sprite;

        public int segments;
        /// <summary>
        /// The setter rebuilds at once, so WeaponRow's level changes show immediately. Writing the
        /// public field directly only takes effect on the next Refresh.
        /// </summary>
        public int Segments { get { return this.segments; } set { this.segments = value; this.Refresh(); } }

        protected override void Initialize()
        {
            this.UpdateSegments();
        }

        [ContextMenu("Refresh")]
        public override void Refresh()
        {
            this.UpdateSegments();
            base.Refresh();
        }

        private void UpdateSegments()
        {
            if (this.sprite == null)
                return;

            this.DestroyChildren();

            for (int i = 0; i < this.segments; i++)
            {
                // Children are named by their index, so 3 segments produce objects named 0, 1 and
                // 2.
                var go = new GameObject(i.ToString());
                go.transform.parent = this.transform;
                go.transform.localPosition = Vector3.zero;
                var sr = go.AddComponent<SpriteRenderer>();
                sr.sprite = this.sprite;
            }
        }
    }
}
