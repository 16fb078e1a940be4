/*
 * Plays a grow-and-shrink pulse on the object's scale. It jumps to startScale, grows by charge
 * each frame until it reaches targetScale, holds for stayTime seconds, then shrinks by decline
 * each frame back to startScale. Only one pulse runs at a time, and the object can destroy itself
 * at the end.
 */
using System.Collections;
using UnityEngine;

namespace ZombieShooterXXL.Effects
{
	public class SpawnEffect : MonoBehaviour
	{
    public Vector3 targetScale      = new Vector3(0.5f, 0.4f, 0.5f);
    public Vector3 startScale;
    public Vector3 charge       = new Vector3(0.1f, 0.8f, 0.1f);
    public Vector3 decline      = new Vector3(0.05f, 0.2f, 0.05f);
    public bool playOnAwake     = false;
    public bool autoDestroy     = false;
    public float stayTime       = 0.1f;
    private Coroutine coroutine;
    
    #region Properties
    public bool IsPlaying
    {
      get { return coroutine != null; }
    }
    #endregion
    
    #region Methods
    private void Awake()
    {
      if (playOnAwake)
      {
        Activate();
      }
    }
    
    [ContextMenu("Activate")]
    public void Activate()
    {
      if (!IsPlaying)
        coroutine = StartCoroutine(UpdateCharge());
    }
    
    private IEnumerator UpdateCharge()
    {
      transform.localScale  = startScale;
      
      // from StartScale to targetScale
      while(transform.localScale != targetScale)
      {
        Vector3 newScale = transform.localScale;
        // Clamping to the target makes the loop end exactly on targetScale. With the defaults and
        // a zero startScale, y reaches 0.4 in one frame, while x needs five steps of 0.1.
        newScale.x = Mathf.Clamp(newScale.x + charge.x, 0, targetScale.x);
        newScale.y = Mathf.Clamp(newScale.y + charge.y, 0, targetScale.y);
        newScale.z = Mathf.Clamp(newScale.z + charge.z, 0, targetScale.z);
        transform.localScale = newScale;
        yield return null;
      }
      
      // stop at targetScale
      yield return new WaitForSeconds(stayTime);
      
      // from targetScale back to startScale
      while(transform.localScale != startScale)
      {
        Vector3 newScale = transform.localScale;
        // Clamping at startScale from below makes the loop end exactly on startScale.
        newScale.x = Mathf.Clamp(newScale.x - decline.x, startScale.x, Mathf.Infinity);
        newScale.y = Mathf.Clamp(newScale.y - decline.y, startScale.y, Mathf.Infinity);
        newScale.z = Mathf.Clamp(newScale.z - decline.z, startScale.z, Mathf.Infinity);
        transform.localScale = newScale;
        yield return null;
      }
      
      // and destroy
      if (autoDestroy)
      {
        Destroy(this.gameObject);
      }
      // Cleared last, so IsPlaying turns false and Activate can start a new pulse.
      coroutine = null;
    }
    #endregion
	}
}
