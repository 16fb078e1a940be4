/*
 * Spawns visual effects from a singleton. It maps each PhysicalMaterial to an impact prefab and
 * registers those prefabs with the shared GameObjectPooler. Effects come either from the pool or
 * from plain instantiation. An instance with a GenericParticleSystem is played and scheduled for
 * disposal after its duration plus its particle start lifetime. It also creates floating score
 * text and hands it the game's main camera. Start depends on the dictionary and pooler that Awake
 * sets up.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.Pooling;
using ZombieShooterXXL.Tools.Particle;

namespace ZombieShooterXXL.Effects
{
	public class EffectManager : Singleton<EffectManager>
	{
    public GameObject impactEffectConcrete;
    public GameObject impactEffectWood;
    public GameObject impactEffectFlesh;
    public GameObject impactEffectFleshRotten;
    public GameObject impactEffectGlass;
    public GameObject impactEffectMetal;
    public GameObject impactEffectSand;
    public GameObject impactEffectDirt;
    /// <summary>
    /// Filled in Awake with one entry per material; an entry holds null when its prefab field is
    /// left empty.
    /// </summary>
    private Dictionary<PhysicalMaterial, GameObject> impactEffects;
    
    public GameObject scoreFeedback;
    
    public GameObjectPooler Pooler { get; private set; }
    
    #region Methods
    protected override void Awake()
    {
      base.Awake();
      
      // Initialize effect bindings
      impactEffects                              = new Dictionary<PhysicalMaterial, GameObject>();
      impactEffects[PhysicalMaterial.Concrete]   = impactEffectConcrete;
      impactEffects[PhysicalMaterial.Wood]       = impactEffectWood;
      impactEffects[PhysicalMaterial.Flesh]      = impactEffectFlesh;
      impactEffects[PhysicalMaterial.RottenFlesh] = impactEffectFleshRotten;
      impactEffects[PhysicalMaterial.Glass]      = impactEffectGlass;
      impactEffects[PhysicalMaterial.Metal]      = impactEffectMetal;
      impactEffects[PhysicalMaterial.Sand]       = impactEffectSand;
      impactEffects[PhysicalMaterial.Dirt]       = impactEffectDirt;
      
      // Setup GameObjectPooler
      Pooler = Singleton<GameObjectPooler>.Instance;
    }
    
    public void Start()
    {
      // Null prefabs are skipped, so a material with no prefab is never registered with the
      // pooler.
      foreach (GameObject template in impactEffects.Values)
      {
        if (template == null)
          continue;
        
        // Load 10 instances into memory
        Pooler.RegisterTemplate(template, 10, false);
      }
    }
    
    public GameObject SpawnEffect(GameObject template, Vector3 position, Quaternion rotation)
    {
      // -1 means no explicit delay, so the particle system's own duration is used.
      return SpawnEffect(template, position, rotation, -1, false);
    }
    
    public GameObject SpawnEffect(GameObject template, Vector3 position, Quaternion rotation, bool pool)
    {
      return SpawnEffect(template, position, rotation, -1, pool);
    }
    
    public GameObject SpawnEffect(GameObject template, Vector3 position, Quaternion rotation, float disposeDelay, bool pool)
    {
      // Create shallow copy of prefab template
      GameObject instance = null;
      
      // Use pooling
      if (pool)
      { // pool
        instance = Pooler.GetInstance(template, position, rotation);
        // When the pool hands back null, this returns null and nothing is played.
        if (instance == null)
          return null;
      }
      else
      { // normal
        instance                         = (GameObject) Instantiate(template, position, rotation);
        // Plain instances are parented under this manager's transform.
        instance.transform.parent        = this.transform; // update organization
      }
      
      // Hack: Depends on GenericParticleSystem, but for our case it fits fine
      GenericParticleSystem ps = instance.GetComponent<GenericParticleSystem>();
      if (ps != null)
      {
        ps.Play();
        // With -1, ps.Duration is used. For example, a duration of 1.5 and a start lifetime of 0.5
        // dispose the instance after 2 seconds, after its last particles have expired.
        float duration = disposeDelay != -1 ? disposeDelay : ps.Duration;
        float delay    = duration + ps.StartLifeTime;
        
        // Dispose automatically
        if(pool)
          Pooler.Dispose(instance, delay);
        else
          Destroy(instance, delay);
      }
      else
      {
        // Here the instance is neither disposed nor destroyed by this method.
        Debug.LogWarning("No GenericParticleSystem found on effect \"" + instance.name + "\". Can't clean up.");
      }
      return instance;
    }
    
    public GameObject SpawnImpact(PhysicalMaterial material, Vector3 position, Quaternion rotation)
    {
      // Returns null for materials that have no dictionary entry.
      if (!impactEffects.ContainsKey(material))
        return null;
      
      GameObject impactEffect = impactEffects[material];
      // Impacts always go through the pool, which matches the templates registered in Start.
      return SpawnEffect(impactEffect, position, rotation, true);
    }
    
    public void SpawnScoreFeedback(Vector3 position, int score)
    {
      // Score popups are instantiated rather than pooled; ScoreFeedback destroys itself once it
      // has faded.
      GameObject instance  = (GameObject)Instantiate(scoreFeedback);
      instance.transform.position = position;
      
      // setup
      ScoreFeedback feedback = instance.GetComponent<ScoreFeedback>();
      // The camera is set before the score, so the popup can billboard at once when that is
      // enabled.
      feedback.MainCamera    = Singleton<GameManager>.Instance.MainCamera;
      feedback.Score         = score;
    }
    #endregion
	}
}
