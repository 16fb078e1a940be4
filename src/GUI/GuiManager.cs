/*
 * Routes mouse presses to GUI components that sit on colliders seen by the attached camera. Each
 * frame, unless a cash-shop purchase is pending, Update re-enables the camera if needed,
 * UpdateSelection raycasts from the mouse to pick a component, and ProcessMouseInput presses it
 * down and later releases it on mouse-up. clickedComponent and prevClickedComponent carry one
 * press across frames. downComponents maps finger ids to pressed components for touch handling and
 * is cleared by Disable. The last raycast hit is stored in a field and drawn as a gizmo line.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.GUI.Components;

namespace ZombieShooterXXL.GUI
{
    [RequireComponent(typeof (Camera))]
    public class GuiManager : MonoBehaviour
    {
        /// <summary>
        /// Nothing fills this yet, so ProcessTouchInput has nothing to walk over.
        /// </summary>
        private Dictionary<Touch, GuiComponent> touches = new Dictionary<Touch, GuiComponent>();
        /// <summary>
        /// Keyed by Touch.fingerId, so a finger can hold at most one component down at a time;
        /// IsFingerIdInUse reads it.
        /// </summary>
        private Dictionary<int, GuiComponent> downComponents = new Dictionary<int, GuiComponent>();

        /// <summary>
        /// Shared by GetComponentByRay and TouchHasCollision, so it holds whichever raycast ran
        /// last; OnDrawGizmos draws to its point.
        /// </summary>
        private RaycastHit rayCastHit;
        /// <summary>
        /// Set only after a component is pressed; mouse-up releases a component only through this
        /// field.
        /// </summary>
        private GuiComponent prevClickedComponent;
        private GuiComponent clickedComponent;

        private void Awake()
        {
            Input.multiTouchEnabled = true;
        }

        protected virtual void Update()
        {
            // While a store purchase is in progress, no GUI input is processed, so no button can
            // be pressed until the flag is cleared.
            if (Menus.CashShop.CashShop.isPurchasing)
                return;

            if (!camera.enabled)
            {
                camera.enabled = true;
            }

            // Selection runs first so a component picked this frame is pressed in the same frame.
            UpdateSelection();

            ProcessMouseInput();
        }

        private void ProcessMouseInput()
        {
            // The IsDown check keeps PressDown from firing on every frame the button is held.
            if (Input.GetMouseButton(0)
                && clickedComponent != null && !clickedComponent.IsDown)
            {
                clickedComponent.PressDown();
            }

            if (Input.GetMouseButtonUp(0)
                && prevClickedComponent != null)
            {
                prevClickedComponent.PressUp();
                // Clearing both fields lets the next press raycast again; until then
                // UpdateSelection does not re-pick, so dragging off the component keeps it as the
                // target.
                clickedComponent = null;
                prevClickedComponent = null;
            }

            if (clickedComponent != null)
            {
                prevClickedComponent = clickedComponent;
            }
        }

        /// <summary>
        /// A touch that begins over a component presses it once per finger; an ending touch
        /// releases whatever that finger pressed, wherever the touch now is.
        /// </summary>
        private void ProcessTouchInput()
        {
            foreach (var entry in touches)
            {
                var touch = entry.Key;
                var component = entry.Value;
                if (touch.phase == TouchPhase.Began && component != null && !downComponents.ContainsKey(touch.fingerId))
                {
                    component.PressDown();
                    downComponents[touch.fingerId] = component;
                }

                if ((touch.phase == TouchPhase.Ended) && downComponents.ContainsKey(touch.fingerId))
                {
                    downComponents[touch.fingerId].PressUp();
                    downComponents.Remove(touch.fingerId);
                }
            }
        }

        /// <summary>
        /// Raycasts only while the button is held and nothing is selected; a miss, or a collider
        /// without GuiComponent, leaves clickedComponent null, so the next frame tries again.
        /// </summary>
        private void UpdateSelection()
        {
            //Mouse
            if (Input.GetMouseButton(0) && clickedComponent == null)
            {
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                GuiComponent component = GetComponentByRay(ray);
                clickedComponent = component;
            }
        }

        /// <summary>
        /// GetComponent searches only the collider's own GameObject, so a GuiComponent on a parent
        /// is not found and null is returned.
        /// </summary>
        public GuiComponent GetComponentByRay(Ray ray)
        {
            if (Physics.Raycast(ray, out rayCastHit))
            {
                Transform transform = rayCastHit.collider.transform;
                GuiComponent component = transform.GetComponent<GuiComponent>();
                return component;
            }
            return null;
        }

        /// <summary>
        /// True for any collider hit, whether or not it carries a GuiComponent.
        /// </summary>
        public bool TouchHasCollision(Touch touch)
        {
            Ray ray = camera.ScreenPointToRay(touch.position);
            return Physics.Raycast(ray, out rayCastHit);
        }

        public bool IsFingerIdInUse(int fingerId)
        {
            return downComponents.ContainsKey(fingerId);
        }

        /// <summary>
        /// Press state is dropped without PressUp calls, then disabling the component stops Update.
        /// </summary>
        public void Disable()
        {
            clickedComponent = null;
            prevClickedComponent = null;
            downComponents.Clear();
            enabled = false;
        }

        public void Enable()
        {
            if (!enabled)
            {
                enabled = true;
            }
        }

        protected virtual void OnDrawGizmos()
        {
            // A zero point is treated as no hit to draw.
            if (rayCastHit.point == Vector3.zero)
                return;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(this.transform.position, rayCastHit.point);
        }
    }
}
