using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.Pathing;

namespace ZombieShooterXXL.AI.Characters.Survivor
{
	public class SurvivorFactory : CharacterFactory
	{
    public Transform safeZones;
    
    public SurvivorFactory()
    {
    }
    
    #region Methods
    public override void SetupCharacter(Character survivor, int wave)
		{
      // Make survivor walk to the closest safe zone
      Transform closestSafeZone = GetClosestSafeZone(survivor);
      // The survivor seeks the safe zone directly rather than walking path nodes; a null result
      // leaves it with no seek target.
      survivor.PathFollower.seekTarget = closestSafeZone;
      survivor.PathFollower.seek = true; // survivors are not following path
    }
    
    /// <summary>
    /// Returns the closes safeZone GameObject to the given character's position or final node.
    /// </summary>
    /// <returns>safe zone</returns>
    private Transform GetClosestSafeZone(Character survivor)
    {
      Transform target = null;
      
      // Determine target destination
      if (survivor.PathFollower.Path == null)
      { // No path -> set current character position as target
        target = survivor.transform;
      }
      else
      { // path node found -> set as target
        Path path   = survivor.PathFollower.Path;
        int  length = path.Nodes.Count;
        // Uses the path's last node, so the zone is chosen by where the path ends, not where the
        // survivor stands now; an empty path falls back to the survivor.
        target      = length > 0 ? path.Nodes[length - 1] : survivor.transform;
      }
      
      // Find closest safeZone from target via distance-sort
      int    safeZonesCount = safeZones.transform.childCount;
      // With no child zones there is nothing to seek, so the survivor gets a null target.
      if (safeZonesCount < 1)
        return null;
      
      float     minDistance = float.MaxValue;
      Transform safeZone    = null;
      // Linear scan over the children of safeZones; on equal distances the first child wins
      // because the test is strict.
      for (int i = 0; i < safeZonesCount; i++)
      {
        Transform currentSafeZone  = safeZones.transform.GetChild(i);
        float     currentDistance  = Vector3.Distance(target.position, currentSafeZone.transform.position);
        if (currentDistance < minDistance)
        {
          minDistance           = currentDistance;
          safeZone              = currentSafeZone;
        }
      }
      return safeZone;
    }
		#endregion
	}
}
