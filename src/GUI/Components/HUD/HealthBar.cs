/*
 * Rebuilds one bar sprite per health point whenever health changes; alignChildren is forced on so
 * base Refresh spaces the bars by childrenSpacing.
 */
using UnityEngine;

namespace ZombieShooterXXL.GUI.Components.HUD
{
    public class HealthBar : GuiComponent
    {
        private int lastHealth = 0;

        public int health;
        public Sprite barSprite;

        protected override void Initialize()
        {
            // Because lastHealth starts equal to health, the first Refresh builds no bars; e.g.
            // health 3 set in the inspector shows nothing until SetHealth is called with a
            // different value.
            lastHealth = health;
            alignChildren = true;
        }

        [ContextMenu("Refresh")]
        public override void Refresh()
        {
            UpdateHealth();
            base.Refresh();
        }

        public void UpdateHealth()
        {
            // No changes..?
            if (health == lastHealth)
                return;

            DestroyChildren();

            for (int i = 0; i < health; i++)
            {
                var bar = new GameObject("bar" + i);
                bar.transform.parent = transform;
                bar.transform.localScale = Vector3.one;
                bar.transform.localPosition = Vector3.zero;
                var sprite = bar.AddComponent<SpriteRenderer>();
                sprite.sprite = barSprite;
            }
        }

        public void SetHealth(int health)
        {
            this.health = health;
            Refresh();
            // Updated only after Refresh so UpdateHealth still sees the change; setting it first
            // would make UpdateHealth return without rebuilding.
            lastHealth = health;
        }
    }
}
