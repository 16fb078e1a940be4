/*
 * Moves a rigidbody along a Path's nodes in order, then toward a single seek target once no path
 * node remains. FixedUpdate picks one mode per step: path following while a current node exists,
 * otherwise seeking while seekTarget is set. Both modes move through SeekTo and advance once
 * within nodeDistanceMargin. Reaching the last node fires OnPathFinished; reaching the seek target
 * fires OnSeekFinished and then clears seekTarget.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Pathing;

namespace ZombieShooterXXL.AI.Pathing
{
public class PathFollower : MonoBehaviour
{
	public delegate void PathFinishedHandler (PathFollower pathFollower, Path path);
	public delegate void SeekFinishedHandler (PathFollower pathFollower, Transform target);
  
  public PathFinishedHandler OnPathFinished;
  public SeekFinishedHandler OnSeekFinished;
  
  public Path startingPath;
  private Path path;
  /// <summary>
  /// Index into path.Nodes of the node being walked to; it moves past the last index when the path
  /// is done, which is how completion is detected.
  /// </summary>
  protected int currentNodeIndex;
  public float movementSpeed      = 1f;
  public float turnSpeed          = 10f;
  public float nodeDistanceMargin = 0.05f;
  public bool seek                = false;
  public Transform seekTarget;
  
  #region Properties
  public Path Path
  {
    get { return path; }
    // Assigning a path restarts the walk at its first node.
    set { SetPath(value); }
  }
  
  public Transform CurrentNode
  {
    get { return GetNode(0); }
  }
  
  public Transform NextNode
  {
    get { return GetNode(1); }
  }
  
  public bool IsFollowing
  {
    // False when there is no path or once every node has been reached.
    get { return CurrentNode != null; }
  }
  
  public bool IsSeeking
  {
    // Seeking happens only when no path node remains, so a path always takes precedence over a
    // seek target.
    get { return CurrentNode == null && seekTarget != null; }
  }
  
  /// <summary>
  /// True after a seek completes, because UpdateSeek clears seekTarget, but also when no target was
  /// ever set.
  /// </summary>
  public bool IsSeekFinished
  {
    get { return seekTarget == null; }
  }
  #endregion
  
  #region Methods
  public void Awake()
  {
    // set initial path if one is assigned
    if (startingPath)
    {
      SetPath(startingPath);
    }
	}
  
	/// <summary>
	/// Follows the path, if none is assigned during startup, please use SetPath to set one.
	/// </summary>
	public void SetPath(Path path)
  {
    this.path = path;
    currentNodeIndex = 0;
  }
	
	public void FixedUpdate()
	{
    if (!this.enabled)
      return;
    
    if (IsFollowing)
    {
      UpdatePathFollow();
    }
    else if(IsSeeking)
    {
      UpdateSeek();
    }
  }
  
  private void UpdateSeek()
  {
    SeekTo(seekTarget);
    // The arrival check comes after the move, so a target reached during this step finishes in the
    // same step.
    if (IsCloseEnoughToNode(seekTarget))
    {
      if (OnSeekFinished != null)
        OnSeekFinished(this, seekTarget);
      // Cleared after the callback, so the callback still receives the target; clearing it ends
      // seeking.
      seekTarget = null;
    }
  }
  
  private void UpdatePathFollow()
  {
    SeekTo(CurrentNode);
    
    // check if current node is reached
    if (IsCloseEnoughToNode(CurrentNode))
    {
      // After the last node this makes CurrentNode null, so from the next step FixedUpdate
      // switches to seeking.
      currentNodeIndex++; // move on to the next node
        
      // check if path has finished
      if (CurrentNode == null && OnPathFinished != null)
      {
        // Fires once per path, on the step the last node is reached; later steps skip
        // UpdatePathFollow because IsFollowing is false.
        OnPathFinished(this, path);
      }
    }
  }
	
  /// <summary>
  /// Gets the specified node with an index offset to the current node index.
  /// </summary>
  private Transform GetNode(int index)
  {
    if (path == null)
      return null;
    // Returns null past the end instead of throwing. For example, with 3 nodes and
    // currentNodeIndex 2, offset 0 gives node 2 and offset 1 gives null.
    return currentNodeIndex + index > path.Nodes.Count - 1 ? null : path.Nodes[currentNodeIndex + index];
  }
  
  private bool IsCloseEnoughToNode(Transform node)
  {
    float distance = Vector3.Distance(transform.position, node.position);
    return distance <= nodeDistanceMargin;
  }
  
  public void SeekTo(Transform node)
  {
      // position
      float   step             = movementSpeed * Time.deltaTime;
      // MoveTowards never overshoots, so the distance can reach zero and pass the margin check.
      // For example, speed 1 with a 0.02 s step moves 0.02 units.
      Vector3 newPosition      = Vector3.MoveTowards(transform.position, node.position, step);
      rigidbody.MovePosition(newPosition);
			
			// turning
      Vector3 targetDir = node.position - transform.position;
      // Turning is skipped when the object already sits on the target, because LookRotation needs
      // a non-zero direction.
      if (targetDir != Vector3.zero)
      {
        Quaternion targetRotation    = Quaternion.LookRotation(targetDir);
        float      turnAmount        = turnSpeed * Time.deltaTime;
        // Lerping by turnSpeed times deltaTime eases the rotation toward the target; for example,
        // 10 × 0.02 covers a fifth of the remaining turn each step.
        Quaternion newRotation       = Quaternion.Lerp(transform.rotation, targetRotation, turnAmount);
        rigidbody.MoveRotation(newRotation);
      }
  }
      
  public void OnDrawGizmos()
  {
    if (CurrentNode == null)
      return;
    
    Gizmos.color = Color.blue;
    Gizmos.DrawLine(transform.position, CurrentNode.position);
  }
  #endregion
}
}
