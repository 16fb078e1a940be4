/*
 * Shakes an object by moving it, every interval seconds, to a random offset from the position it
 * had at Awake. The offset goes up to intensity on x and y, and z stays fixed.
 */
using UnityEngine;

namespace ZombieShooterXXL.Effects
{
	public class Jitter : MonoBehaviour
	{
    public float interval = 0.08f;
    public float intensity = 0.1f;
    private Vector3 startingPos;
    private float currentTime;
    
    private void Awake()
    {
      startingPos = transform.position;
    }
    
    private void Update()
    {
      currentTime += Time.deltaTime;
      
      if (currentTime >= interval)
      {
        // Each offset lies between 0 and intensity, so the object only ever shifts in positive x
        // and y from its start.
        Vector3 newPos = new Vector3(startingPos.x + Random.Range(0, intensity),
                                          startingPos.y + Random.Range (0, intensity),
                                          startingPos.z);
        transform.position = newPos;
        // Resetting to zero instead of subtracting the interval drops any time past the interval.
        currentTime        = 0f;
      }
    }
    
    [ContextMenu("Reset position")]
    public void ResetPosition()
    {
      this.transform.position = startingPos;
    }
	}
}
