/*
 * Scales a sprite so its rendered size matches maxBarSize, with the width multiplied by progress
 * to form a fill bar; it also runs in the editor. The sprite's original size is read at
 * initialization and serves as the divisor.
 */
using UnityEngine;

namespace ZombieShooterXXL.GUI.Components
{
	/// <summary>
	/// Progress bar.
	/// </summary>
	[RequireComponent(typeof(SpriteRenderer))]
	[ExecuteInEditMode]
	public class Bar : GuiComponent
	{
    public Vector2           maxBarSize;
    [Range(0f, 1f)]
    public float              progress = 1.00f;
    private SpriteRenderer    spriteRenderer;
    private Sprite            sprite;
    private Vector3           originalSize;

    #region Properties
    public float Progress
    {
      get { return progress; }
      // Setting the property resizes the bar at once; writing the field directly only takes effect
      // on the next UpdateSize.
      set { progress = value; UpdateSize(); }
    }
    #endregion
    
    #region Methods
    protected override void Initialize()
    {
      spriteRenderer         = GetComponent<SpriteRenderer>();
      this.sprite            = spriteRenderer.sprite;
      originalSize           = sprite.bounds.size;
    }
    
    [ContextMenu("Refresh")]
    public override void Refresh()
    {
      base.Refresh();
      UpdateSize();
    }
    
    public void UpdateSize()
    {
      if (!initialized)
        Initialize();
      Vector3 newSize = Vector3.one;
      // For example, a sprite 2 units wide with maxBarSize.x 4 and progress 0.5 gets an x scale of
      // 1, so it renders 2 units wide.
      newSize.x       = progress * (maxBarSize.x / originalSize.x);
      newSize.y       = maxBarSize.y / originalSize.y;
      this.transform.localScale = newSize;
    }
		#endregion
	}
}
