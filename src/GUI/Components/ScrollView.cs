/*
 * Fits a separate scroll camera's viewport to this component's bounds on screen. Initialize
 * creates a child ScrollViewController at local zero when none is assigned. Refresh maps three
 * corners of the bounds through the GUI camera into viewport coordinates and writes the resulting
 * rectangle and cameraSize to the controller's camera. It then asks the controller to update its
 * collider.
 */
namespace ZombieShooterXXL.GUI.Components
{
    using UnityEngine;

    /// <summary>
    /// A Gui component to render dynamic lists
    /// </summary>
    public class ScrollView : GuiComponent
    {
        /// <summary>
        /// The scrollview controller that determines scrolling behaviour
        /// </summary>
        public ScrollViewController scrollViewController;
        /// <summary>
        /// The orthographic size given to the scroll camera on each Refresh, which is half the
        /// world height it shows vertically.
        /// </summary>
        public float cameraSize = 4;

        protected override void Initialize()
        {
            if (this.scrollViewController == null)
            {
                var scrollViewControllerGo = new GameObject("ScrollViewController");
                scrollViewControllerGo.transform.parent = this.transform;
                scrollViewControllerGo.transform.localPosition = Vector3.zero;
                this.scrollViewController = scrollViewControllerGo.AddComponent<ScrollViewController>();
            }
        }

        /// <summary>
        /// Updates the view port of the scrollview's camera
        /// </summary>
        [ContextMenu("Refresh")]
        public override void Refresh()
        {
            base.Refresh();

            // Empty bounds would give a zero-area viewport, so Refresh stops before touching the
            // camera.
            if (this.Bounds.size == Vector3.zero)
                return;

            if (this.scrollViewController == null)
                return;

            var camera = this.scrollViewController.camera;

            var topLeft = this.GetTopLeft();
            var topRight = this.GetTopRight();
            var bottomLeft = this.GetBottomLeft();

            // Viewport coordinates run from 0 to 1 across the GUI camera. If the top-left corner
            // maps to x 0.2 and the top-right corner to x 0.7, the width is 0.5, which is half the
            // screen.
            var width = this.GuiCamera.WorldToViewportPoint(topRight).x - this.GuiCamera.WorldToViewportPoint(topLeft).x;
            var height = this.GuiCamera.WorldToViewportPoint(topLeft).y - this.GuiCamera.WorldToViewportPoint(bottomLeft).y;

            var dimensions = new Vector3(width, height);
            // A camera rect is anchored at its bottom-left corner, which is why the bottom-left
            // bound supplies x and y.
            var scrollViewPosition = this.GuiCamera.WorldToViewportPoint(bottomLeft);

            var rect = camera.rect;
            rect.width = dimensions.x;
            rect.height = dimensions.y;
            rect.x = scrollViewPosition.x;
            rect.y = scrollViewPosition.y;
            camera.rect = rect;
            camera.orthographicSize = this.cameraSize;

            // This is called last so the controller sees the camera's new rect and size.
            this.scrollViewController.UpdateCollider();
        }

        public override void OnDrawGizmos()
        {
            this.DrawBounds(Color.green);
        }
    }
}
