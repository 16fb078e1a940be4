using UnityEngine;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Management;

namespace ZombieShooterXXL.GUI.Components
{
    /// <summary>
    /// Runs in the editor too, so Awake, OnEnable and Update also fire while editing a scene;
    /// UpdateComponent is guarded to play mode only.
    /// </summary>
    [ExecuteInEditMode]
    public class GuiComponent : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Variables for automatic updating of visuals.
        /// </summary>
        private bool liveRefreshEnabled;
        private Vector3 previousPosition;

        /// <summary>
        /// True if initialization has been run.
        /// </summary>
        public bool initialized { get; set; }

        /// <summary>
        /// If true, this component will position itself based on
        /// the active GuiCamera.
        /// </summary>
        public bool useScreenPosition = false;

        /// <summary>
        /// The screen position to apply if useScreenPosition is true.
        /// </summary>
        public Vector3 screenPosition = new Vector3(0.5f, 0.5f, 1f);

        /// <summary>
        /// By default the anchor position is calculated from the
        /// top left of the child bounds. If customAnchor is true, you can
        /// set the anchor position in place of the assigned position.
        /// </summary>
        public bool customAnchor = false;
        public Vector2 anchorPosition = Vector2.zero;

        /// <summary>
        /// By default, the container is automatically sized to fit its children.
        /// If customSize is true, you can manually set the size.
        /// </summary>
        public bool customSize = false;
        public Vector3 size;

        /// <summary>
        /// Should children be arranged vertically in a row, or stay in their original positions?
        /// </summary>
        public bool alignChildren = false;
        public Vector3 childrenSpacing = new Vector3(2f, 0f, 0f);

        /// <summary>
        /// Cached union of this object's own bounds and its active children, rebuilt lazily when
        /// the component moves or is marked dirty.
        /// </summary>
        private Bounds cachedBounds;
        private bool isDirty;
        private bool boundsInitialized = false;
        public Bounds Bounds
        {
            get
            {
                // Reading Bounds can rebuild the cache, which in turn marks the parent dirty, so a
                // getter call is not free of side effects.
                if (IsDirty)
                {
                    OnIsDirty();
                }
                isDirty = false;
                return cachedBounds;
            }
            set
            {
                cachedBounds = value;
            }
        }

        protected Camera GuiCamera
        {
            // Uses the camera on the root of the hierarchy, so the GuiCamera must sit on the
            // topmost object for screen positioning to work.
            get { return transform.root.camera; }
        }

        public bool IsDirty
        {
            // Dirty when moved since the last rebuild, never built yet, or flagged by a child that
            // changed its own bounds.
            get { return previousPosition != transform.position || boundsInitialized == false || isDirty; }
        }

        public bool IsDown { get; private set; }

        public GuiComponent parent { get; private set; }

        /// <summary>
        /// Action invoked by events.
        /// </summary>
        public OnClickedHandler OnClicked;
        public OnPressedDownHandler OnPressedDown;
        public OnPressedUpHandler OnPressedUp;


        /// <summary>
        /// Action invoked on destory for callback communication.
        /// Used for example to clean up a "pointer" to this object instance
        /// by setting it to null.
        /// </summary>
        public OnDestroyHandler onDestroy;

        #endregion

        #region Unity callbacks

        public delegate void OnClickedHandler(GuiComponent sender);
        public delegate void OnPressedUpHandler(GuiComponent sender);
        public delegate void OnPressedDownHandler(GuiComponent sender);

        public delegate void OnDestroyHandler(GuiComponent sender);


      

        public void Awake()
        {
            previousPosition = transform.position;
            // The parent link must exist before the first Refresh so UpdateBounds can mark the
            // parent dirty.
            UpdateParentLink();
            SafeInitialize();
        }

        /// <summary>
        /// Initializes components, only called once in Awake function.
        /// </summary>
        protected virtual void Initialize()
        {

        }

        /// <summary>
        /// Called to initialized the component.
        /// Typically called both from Awake() and OnEnable() for editing sake.
        /// </summary>
        private void SafeInitialize()
        {
            // Guard so Initialize runs once even though both Awake and OnEnable, and parents
            // measuring children in GetBounds, can call this.
            if (initialized)
                return;

            Initialize();

            initialized = true;

            Refresh();
        }

        protected virtual void OnEnable()
        {
            if (!initialized)
                SafeInitialize();
        }

        protected virtual void OnDisable()
        {

        }

        /// <summary>
        /// The onDestroy callback runs before the handlers are cleared, so listeners can still drop
        /// their reference to this instance.
        /// </summary>
        private void OnDestroy()
        {
            if (onDestroy != null)
                onDestroy(this);

            OnClicked = null;
            OnPressedDown = null;
            OnPressedUp = null;
        }

        protected virtual void OnIsDirty()
        {
            UpdateBounds();
        }

        /// <summary>
        /// Invoke a clicked event.
        /// </summary>
        public virtual void Click()
        {
            if (OnClicked != null)
                OnClicked(this);
        }

        public virtual void PressDown()
        {
            IsDown = true;

            if (OnPressedDown != null)
                OnPressedDown(this);
        }

        public virtual void PressUp()
        {
            // A click fires only when a press began on this component; a release without a prior
            // PressDown raises only OnPressedUp.
            if (IsDown)
            {
                IsDown = false;
                Click();
            }

            if (OnPressedUp != null)
                OnPressedUp(this);
        }

        [ContextMenu("Update")]
        public void Update()
        {
            if (liveRefreshEnabled)
                Refresh();

            if (Application.isPlaying)
                UpdateComponent();
        }

        protected virtual void UpdateComponent()
        {

        }

        [ContextMenu("Toggle live refresh")]
        protected void ToggleLiveUpdate()
        {
            liveRefreshEnabled = !liveRefreshEnabled;

            if (liveRefreshEnabled)
                Debug.Log("Live refresh enabled for \"" + name + "\".");
            else Debug.Log("Live refresh disabled for \"" + name + "\".");
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Refresh visuals.
        /// </summary>
        [ContextMenu("Refresh")]
        public virtual void Refresh()
        {
            // Order matters: children are placed first, then bounds are measured, then the
            // container moves and its bounds are measured again.
            UpdateChildrenAligment();
            UpdateBounds();
            UpdatePosition();
        }

        public Bounds GetBounds(GameObject go)
        {
            var gui = go.GetComponent<GuiComponent>();
            var renderer = go.GetComponent<SpriteRenderer>();
            var textMesh = go.GetComponent<TextMesh>();

            Bounds bounds;

            // A child that is itself a GuiComponent is measured by its own cached bounds,
            // initializing it first if needed; the self check stops this component recursing into
            // itself.
            if (gui && gui != this)
            {
                if(!gui.initialized)
                    gui.SafeInitialize();

                bounds = gui.Bounds;
            }
            else if (renderer)
               bounds = renderer.bounds;
            else if (textMesh)
                bounds = textMesh.renderer.bounds;
            else bounds = new Bounds(go.transform.position, Vector3.zero);

            // Temporary hack: Overwrite z position to 0 on bounds.
            // Should not be needed once everything important is refactored to UI classes
            // and is displayed in the 2D domain instead of the existing 3D solution.
            if (bounds.size.z != 0f)
            {
                var modifiedSize = bounds.size;
                modifiedSize.z = 0f;
                bounds.size = modifiedSize;
            }

            return bounds;
        }

        protected void SetAnchorPosition(Vector3 targetPivot)
        {
            // Moves the pivot while shifting every child back by the same offset, so children keep
            // their world position and only the anchor changes.
            Vector3 distance = targetPivot - transform.position;

            transform.position = targetPivot;

            foreach (Transform child in transform)
            {
                var currentPos = child.transform.position;
                currentPos -= distance;
                child.transform.position = currentPos;
            }
        }

        public void ExpandBounds(Bounds childBounds)
        {
            var parentMin = cachedBounds.min;
            var parentMax = cachedBounds.max;
            var childMin = childBounds.min;
            var childMax = childBounds.max;

            // Only x and y are merged; z is pinned to this transform, so the result is always
            // flat.
            Vector3 minimum = new Vector3(Mathf.Min(parentMin.x, childMin.x), Mathf.Min(parentMin.y, childMin.y), transform.position.z);
            Vector3 maximum = new Vector3(Mathf.Max(parentMax.x, childMax.x), Mathf.Max(parentMax.y, childMax.y), transform.position.z);

            // An empty cached bounds is still merged at its centre, so a container with no
            // renderer always includes its own position.
            cachedBounds = new Bounds();
            cachedBounds.min = minimum;
            cachedBounds.max = maximum;
        }

        #endregion

        public void UpdateBounds()
        {
            if (customSize)
                UpdateBoundsCustom();
            else UpdateBoundsAutomatic();

            UpdateAnchor();

            // Mark parent as dirty
            if (parent)
                parent.isDirty = true;

            previousPosition = transform.position;
            boundsInitialized = true;
        }

        protected void UpdateBoundsCustom()
        {
            cachedBounds = GetBounds(gameObject);
            cachedBounds.center = transform.position;
            cachedBounds.size = size;
        }

        protected void UpdateBoundsAutomatic()
        {
            cachedBounds = GetBounds(gameObject);

            // Expand bounds by children
            foreach (Transform child in transform)
            {
                var go = child.gameObject;

                if (!go.activeSelf)
                    continue;

                var bounds = GetBounds(go);

                // Children with zero size are skipped so empty pivots do not pull the bounds
                // towards their origin.
                if (bounds.size == Vector3.zero) continue;

                ExpandBounds(bounds);
            }
        }

        /// <summary>
        /// Update anchor position if customAnchor is true.
        /// </summary>
        protected void UpdateAnchor()
        {
            if (!customAnchor) return;

            // anchorPosition is measured from the top left, x to the right and y downwards, as a
            // fraction of size. Example: bounds min (0,0), max (4,2) with anchor (0.5,0.5) puts
            // the pivot at (2,1).
            Vector3 topLeft = new Vector3(cachedBounds.min.x, cachedBounds.max.y, transform.position.z);
            Vector3 size = cachedBounds.size;

            var targetPos = new Vector3(topLeft.x + anchorPosition.x * size.x, topLeft.y - anchorPosition.y * size.y, transform.position.z);
            SetAnchorPosition(targetPos);
        }

        protected void UpdatePosition()
        {
            if (useScreenPosition)
                UpdateScreenPosition();
            // Bounds are measured again after the screen move, since the move shifts everything
            // the cache held.
            UpdateBounds();
        }

        /// <summary>
        /// Updates cachedBounds after new position has been set on the container.
        /// </summary>
        /// <param name="oldPosition">The old position before it was modified.</param>
        protected void UpdatePositionDisplacement(Vector3 oldPosition)
        {
            var newPosition = transform.position;
            var offset = newPosition - oldPosition;
            cachedBounds.center += offset;
        }

        /// <summary>
        /// Updates the position based on the screen position and the GuiCamera.
        /// </summary>
        protected void UpdateScreenPosition()
        {
            if (GuiCamera == null)
            {
                Debug.LogWarning("Hud component camera not set for \"" + gameObject.name + "\".");
                return;
            }

            Vector3 position = GuiCamera.ViewportToWorldPoint(screenPosition);

            transform.position = position;
        }

        protected void UpdateChildrenAligment()
        {
            if (!alignChildren)
                return;

            if (transform.childCount < 2)
                return;

            Transform previousChild = null;

            // Each active child is placed at the previous active child's position plus
            // childrenSpacing; the first active child stays where it is.
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);

                if (!child.gameObject.activeSelf)
                    continue;

                if (previousChild)
                {
                    Vector3 pos = previousChild.transform.position + childrenSpacing;
                    child.transform.position = pos;
                }

                var childComp = child.GetComponent<GuiComponent>();

                if(childComp)
                    childComp.UpdateBounds();

                previousChild = child;
            }
        }

        protected void UpdateParentLink()
        {
            // Re-reads the parent when it has changed or was never set; parent stays null when the
            // new parent has no GuiComponent.
            if (parent != null && transform.parent != null && parent.transform != transform.parent
                || parent == null && transform.parent != null)
            {
                parent = transform.parent.GetComponent<GuiComponent>();
            }

            if (parent != null && transform.parent == null)
            {
                parent = null;
            }
        }

        public Vector3 GetTopLeft()
        {
            return new Vector3(Bounds.min.x, Bounds.max.y, transform.position.z);
        }

        public Vector3 GetTopRight()
        {
            return Bounds.max;
        }

        public Vector3 GetBottomRight()
        {
            return new Vector3(Bounds.max.x, Bounds.min.y, transform.position.z);
        }

        public Vector3 GetBottomLeft()
        {
            return Bounds.min;
        }

        /// <summary>
        /// Destroys immediately the children (next to Application.isPlaying)
        /// </summary>
        public void DestroyChildren()
        {
            // Walks backwards and unparents first so the index stays valid and the children stop
            // counting towards bounds before the deferred Destroy runs in play mode.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                var child = transform.GetChild(i);
                child.transform.parent = null;

                if (Application.isPlaying)
                    Destroy(child.gameObject);
                else DestroyImmediate(child.gameObject);
            }
        }


        public virtual void DrawBounds(Color color)
        {
            Vector3 topLeft = GetTopLeft();
            Vector3 bottomRight = GetBottomRight();

            Gizmos.color = color;
            Gizmos.DrawLine(topLeft, Bounds.max);
            Gizmos.DrawLine(Bounds.max, bottomRight);
            Gizmos.DrawLine(bottomRight, Bounds.min);
            Gizmos.DrawLine(Bounds.min, topLeft);

            Gizmos.DrawLine(topLeft, bottomRight);
            Gizmos.DrawLine(Bounds.min, Bounds.max);
        }

        public virtual void OnDrawGizmos()
        {
            DrawBounds(Color.white);
        }
    }
}
