/*
 * Applies area damage through a trigger collider that is on for damageStayTime seconds each time
 * the object is enabled. An entity entering the trigger during that window takes the weapon's
 * damage, or the fixed damage when no weapon is set, and character kills are reported to the
 * session. When the window closes, the owning weapon's shot is reported as a hit or a miss and the
 * weapon is forgotten. The next explosion therefore needs its weapon set again.
 */
using System.Collections;
using UnityEngine;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Effects
{
	public class Explosion : MonoBehaviour
	{
    public int damage = 1000;
    public float damageStayTime = 1f;
    private Weapon weapon;
    private bool characterHit = false;
    
    #region Methods
    private void Awake()
    {
      // Activated via animation
      collider.enabled = false;
    }
    
    private void OnEnable()
    {
      Explode();
    }
    
    public void SetWeapon(Weapon weapon)
    {
      this.weapon = weapon;
    }
    
    public void Explode()
    {
      // Reset stops any running window first, so re-enabling mid-explosion restarts the timer and
      // clears the hit flag.
      Reset();
      StartCoroutine(ManageCollision());
    }
    
    public void Reset()
    {
      characterHit = false;
      StopAllCoroutines();
    }
    
    public IEnumerator ManageCollision()
    {
      collider.enabled = true;
      yield return new WaitForSeconds(damageStayTime);
      collider.enabled = false;
      
      // Bullet tracking
      if (characterHit && weapon != null)
      {
        // At most one hit is reported per explosion, however many characters it kills.
        Singleton<Session>.Instance.OnBulletHit(weapon, false); // burst
      }
      else if (!characterHit && weapon != null)
      {
        // characterHit is set only on a kill made while a weapon is set, so damage without a kill
        // still counts as a miss.
        Singleton<Session>.Instance.OnBulletMissed(weapon);
      }
      weapon = null;
    }
    
    public void OnTriggerEnter(Collider collider)
    {
      ColliderCallback  callback = collider.GetComponent<ColliderCallback>();
      // Hitboxes carry a ColliderCallback that points at their owning entity; otherwise the
      // collider's own Entity is used.
      Entity parent       = callback ? callback.parent : collider.GetComponent<Entity>();
      if (!parent || parent.IsDead())
        return; // invalid target or dead already
      
      // Damage is applied on each trigger entry, so a living entity that leaves and re-enters
      // during the window is hit again.
      int dmg = (weapon == null) ? damage : weapon.GetDamage();
      parent.Hit(dmg);
      
      bool killed = parent.IsDead();
      if (killed && parent is Character)
      {
        // Session tracking for character kills...
        if (weapon != null)
        {
          Character character = (Character)parent;
          Singleton<Session>.Instance.OnKill(character, weapon.id, false); // AoE
          this.characterHit = true;
        }
        else if (weapon == null)
        {
          // With no weapon set, the kill is credited to the turret's active weapon when a turret
          // exists, and characterHit stays false.
          Turret turret = Singleton<GameManager>.Instance.Turret;
          if (turret != null)
          {
            Weapon activeWeapon = turret.ActiveWeapon;
            Singleton<Session>.Instance.OnKill((Character)parent, activeWeapon.id, false); // AoE
          }
        }
      }
    }
		#endregion
	}
}
