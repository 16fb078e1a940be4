/*
 * Scrolls a column of GUI content under its own orthographic camera. Scroll input becomes a
 * virtual screen point that is ray-cast against a view-sized box collider. The vertical change
 * between hits moves a clamped offset, which UpdateOffset applies to the Content object, whose top
 * is pinned to the top of the view. While a drag moves past a small threshold the GuiManager is
 * disabled, and it is enabled again once input stops. Reset must run after content changes so the
 * limits and the collider match.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.GUI.Menus.CashShop;

namespace ZombieShooterXXL.GUI
{
	[RequireComponent(typeof(BoxCollider))]
	[RequireComponent(typeof(GuiManager))]
	[ExecuteInEditMode]
	public class ScrollViewController : MonoBehaviour
	{
		public GameObject Content;

		private GuiManager guiManager;
		private float offset;
		private float offsetMax;
		private bool mouseDragEnabled;
		private bool isScrolling;
		private Vector3 previousWorldPosition;
		
		float pixelHeight = 0f;

		public float Position
		{
			get
			{
				// Normalised scroll, from 0 at the top to 1 at offsetMax; 0 when nothing can scroll.
				return offsetMax > 0 ? offset / offsetMax : 0;
			}
			set
			{
				// For example, a value of 0.5 with offsetMax 4 gives offset 2; values outside 0 to
				// 1 are clamped.
				this.offset = Mathf.Clamp(value, 0, 1) * this.offsetMax;
			}
		}

		public bool IsScrolling
		{
			get { return isScrolling; }
			set
			{
				// The callbacks fire only when the state changes, not on every assignment.
				if (isScrolling && !value)
				{
					OnScrollEnded();
					
				}
				else if (!isScrolling && value)
				{
					OnScrollStarted();
				}

				isScrolling = value;
			}
		}

		private void Awake()
		{
			camera.orthographic = true;
			camera.clearFlags = CameraClearFlags.Depth;
			camera.farClipPlane = 20;

			if (Content == null)
			{
				var instance = new GameObject("Content", typeof(GuiComponent));
				instance.transform.parent = transform;
				instance.transform.localPosition = Vector3.zero;
				Content = instance;
			}

			Reset();
		}

		public void Reset()
		{
			var content = Content.GetComponent<GuiComponent>();
			content.Refresh();
			
			this.guiManager = GetComponent<GuiManager>();
			// Order matters: the bounds are refreshed first so UpdateMaxOffset measures the new
			// height, and offset 0 puts the content back at the top.
			offset = 0;
			UpdateMaxOffset();
			UpdateOffset();
			UpdateCollider();
		}


		[ContextMenu("Refresh")]
		private void Update()
		{
			if (CashShop.isPurchasing)
				return;

			UpdateInput();
			UpdateOffset();
		}
		
		[ContextMenu("Update collider")]
		public void UpdateCollider()
		{
			Vector3 topleft = camera.ViewportToWorldPoint(new Vector3(0, 1));
			Vector3 topright = camera.ViewportToWorldPoint(new Vector3(1, 1));
			Vector3 botleft = camera.ViewportToWorldPoint(new Vector3(0, 0));

			float cameraWidth = (topright - topleft).x;
			float cameraHeight = (topleft - botleft).y;

			var boxCollider = GetComponent<BoxCollider>();
			var size = boxCollider.size;

			// The collider covers the whole view, so the ray from any scroll point can hit it.
			size.x = cameraWidth;
			size.y = cameraHeight;
			boxCollider.size = size;
		}

		public void UpdateOffset()
		{
			var position = GetContentPos();
			position.y += offset;

			if (Content.transform.position != position)
				Content.transform.position = position;
		}

		[ContextMenu("Update max offset")]
		public void UpdateMaxOffset()
		{
			var startContentPos = GetContentPos();
			var contentScrollView = Content.GetComponent<GuiComponent>();
			float contentHeight = contentScrollView.Bounds.size.y;

			var cameraStart = camera.ViewportToWorldPoint(new Vector3(0.5f, 0, 1));
			var contentEnd = new Vector3(startContentPos.x, startContentPos.y - contentHeight);

			// This is the gap between the view's bottom and the content's bottom edge. E.g. view
			// top 5, bottom -5 and content height 14 give contentEnd -9 and offsetMax 4, while
			// content shorter than the view gives 0.
			offsetMax = Mathf.Clamp(cameraStart.y - contentEnd.y, 0, int.MaxValue);
		}

		private void UpdateInput()
		{
			var inputPos = GetInputPosition();

			// Zero means no scroll input this frame; forgetting the last hit stops the next input
			// from producing a jump.
			if (inputPos == Vector3.zero)
			{
				previousWorldPosition = Vector3.zero;
				IsScrolling = false;
				return;
			}

            Vector3 screenPosition = camera.ScreenToWorldPoint(inputPos);
                // Places the ray origin forward.z units behind this object's depth, so the forward
                // ray can reach the collider.
                screenPosition.z = (this.transform.position.z - this.transform.forward.z);
            RaycastHit hit;
			if (Physics.Raycast(screenPosition, transform.forward, out hit, Mathf.Infinity))
			{
				if (previousWorldPosition != Vector3.zero)
				{
					var displacement = hit.point - previousWorldPosition;

					offset = Mathf.Clamp(offset + displacement.y, 0, offsetMax);

					// Moves under 0.02 world units still change the offset but do not count as
					// scrolling.
					if (Mathf.Abs(displacement.y) > 0.02f)
					{
						this.IsScrolling = true;
						OnDisplaced(displacement.y);
					}
				}

				previousWorldPosition = hit.point;
			}
		}

		private void OnScrollStarted()
		{
			guiManager.Disable();
		}

		private void OnScrollEnded()
		{
			guiManager.Enable();
		}

		private void OnDisplaced(float displacement)
		{
			guiManager.Disable();
		}

		private Vector3 GetContentPos()
		{
			return camera.ViewportToWorldPoint(new Vector3(0.5f, 1, 1));
		}

		private Vector3 GetInputPosition()
		{
			var inputPosition = Vector3.zero;

			if (RewiredPlayer.player.GetNegativeButton("Scroll"))
            {

                // Each frame the negative input is held moves the virtual point up 150 pixels,
                // e.g. 0, 150, 300, and it stops once it passes the camera's pixel height; the
                // positive input moves it back down.
                if (pixelHeight <= camera.pixelHeight)
                {
                    pixelHeight = pixelHeight + 150f;
                }
                    inputPosition = new Vector3(camera.pixelWidth, pixelHeight);
            }
         

            if (RewiredPlayer.player.GetButton("Scroll"))
            {
                if (pixelHeight > 0f)
                {
                    pixelHeight = pixelHeight - 150f;
                }
                inputPosition = new Vector3(camera.pixelWidth, pixelHeight);
            }

			return inputPosition;
		}
				
		private bool IsInputWithinCamera()
		{
			var cameraPos = camera.ScreenToViewportPoint(GetInputPosition());
			return cameraPos.x <= 1 && cameraPos.y <= 1 && cameraPos.x > 0 && cameraPos.y > 0;
		}
	}
}
