/*
 * Holds an ordered waypoint path built from the direct children of its transform, in hierarchy
 * order, and counts how many characters walk it. Nodes are cached in Awake, or on first access to
 * Nodes if that comes earlier. In the editor, gizmo lines join each child to the next.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.Effects;

namespace ZombieShooterXXL.AI.Pathing
{
	public class Path : MonoBehaviour
	{
    public bool requiresUnburrow = false;
    public SpawnEffect spawnEffect;
    
    private List<Transform> nodes;
    /// <summary>
    /// Gets or sets the amount of characters which are walking this path.
    /// </summary>
    /// <value>The character load.</value>
    private int characterLoad = 0;
    private float currentTime;
    
    #region Properties
    public  List<Transform> Nodes
    {
      get
      {
        if (nodes == null)
          CacheNodes();
        return nodes;
      }
    }
    
    public int CharacterLoad
    {
      get { return characterLoad; }
      // The clamp keeps the load from dropping below zero, so decrementing at zero leaves it at
      // zero.
      set { characterLoad = Mathf.Clamp(value, 0, int.MaxValue); }
    }
		#endregion
    
    #region Methods
    private void Awake()
		{
			CacheNodes();
		}
    
    private void CacheNodes()
    {
      nodes = new List<Transform>();
      // Iterating a Transform yields only its direct children, so grandchildren never become
      // nodes.
      foreach (Transform node in transform)
      {
        // nodes was assigned just above, so the Nodes getter returns it without caching again.
        Nodes.Add(node);
      }
    }
    
    /// <summary>
    /// Raises only the start point of each gizmo line by 0.001 units.
    /// </summary>
    private static Vector3 drawOffset = new Vector3(0f, 0.001f, 0f);
    
    private void OnDrawGizmos()
    {
      for (int i = 0; i < transform.childCount; i++)
      {
        // skip i = 0
        if (i-1 < 0)
          continue;
        Transform previous = transform.GetChild(i-1);
        Transform next     = transform.GetChild(i);
        Gizmos.color       = Color.green;
        Gizmos.DrawLine(previous.transform.position + drawOffset, next.transform.position);
      }
    }
		#endregion
	}
}
