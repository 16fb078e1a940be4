/*
 * Holds the player's weapons and manages switching between them. On Awake it instantiates every
 * weapon prefab from WeaponManager as an inactive child keyed by id, then activates the starting
 * weapon. Switch requests go through SwitchToWeapon, which records pendingWeaponId and sends a
 * WeaponHolster message to the turret's own state machine. The turret states then rotate the
 * weapon down and back up. ActivateWeapon swaps the active weapon object, and Update steps the
 * state machine each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.GUI.Components.HUD;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props.Turrets.States;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.StateMachine;
using WeaponId = ZombieShooterXXL.Props.Weapons.WeaponID;

namespace ZombieShooterXXL.Props.Turrets
{
    public class Turret: MonoBehaviour
    {
        /// <summary>
        /// One instance per prefab id, filled by LoadWeapons; looking up an id that has no prefab
        /// throws.
        /// </summary>
        [HideInInspector]
        public Dictionary<WeaponId, Weapon> weapons;
        [HideInInspector]
        public int weaponIndex = 0;
        /// <summary>
        /// Set by SwitchToWeapon and overwritten by each request, even one the current state
        /// ignores.
        /// </summary>
        [HideInInspector]
        public WeaponId pendingWeaponId;

        public AudioClip switchSound;
        public Vector3 weaponOffset = new Vector3(0f, 0f, 0.2f);
        public float weaponSwitchSpeed = 15f;
        [HideInInspector]
        public Quaternion holsterRotation = Quaternion.Euler(new Vector3(70f, 0f, 0f));

        public Weapon ActiveWeapon { get; private set; }
        /// <summary>
        /// Looked up with GetComponent on every access rather than cached.
        /// </summary>
        public MouseLook MouseLook { get { return GetComponent<MouseLook>(); } }
        /// <summary>
        /// Requires the turret to have a parent transform carrying a Player.
        /// </summary>
        public Player Player { get { return transform.parent.GetComponent<Player>(); } }
        public StateMachine StateMachine { get; protected set; }

        void Awake()
        {
            StateMachine = new StateMachine(this);
            // Starting in Idle means the first WeaponHolster message begins a holster.
            StateMachine.ChangeState(new Idle());

            LoadWeapons();

            WeaponManager weaponManager = Singleton<WeaponManager>.Instance;
            WeaponId startWeapon = weaponManager.startingWeapon;

            // With None the turret starts with no active weapon; any other starting id must have a
            // prefab or the lookup throws.
            if (startWeapon != WeaponId.None)
            {
                ActiveWeapon = weapons[startWeapon];
                ActiveWeapon.gameObject.SetActive(true);
            }

            // The same clip is played by ActivateWeapon on each switch.
            this.audio.clip = switchSound;
        }

        // Update is called once per frame
        public void Update()
        {
            StateMachine.Update();
        }

        private void LoadWeapons()
        {
            WeaponManager weaponManager = Singleton<WeaponManager>.Instance;
            List<Weapon> weaponPrefabs = weaponManager.weaponPrefabs;

            weapons = new Dictionary<WeaponId, Weapon>();

            foreach (Weapon weaponPrefab in weaponPrefabs)
            {
                Weapon weapon = CreateWeapon(weaponPrefab);
                weapon.gameObject.SetActive(false);

                // Keyed by the prefab's id, so of two prefabs sharing an id only the later
                // instance stays in the dictionary.
                weapons[weaponPrefab.id] = weapon;
            }

            Hud hud = Singleton<Hud>.Instance;
            Loadout loadout = hud.loadout;

            loadout.Reconstruct();
        }

        public void SwitchToPreviousWeapon()
        {
            WeaponManager weaponManager = Singleton<WeaponManager>.Instance;
            List<WeaponId> weaponOrder = weaponManager.weaponOrder;
            // An id missing from weaponOrder, or no active weapon, gives -1, so previous clamps to
            // index 0 and next to index 0 as well.
            int index = ActiveWeapon != null ? FindWeaponIndex(ActiveWeapon.id) : -1;

            // Clamped, not wrapped: with the active weapon at index 0 this picks index 0 again,
            // the same weapon, so nothing switches.
            WeaponId weaponId = weaponOrder[Mathf.Clamp(index - 1, 0, weaponOrder.Count - 1)];

            // Stepping backwards never selects the Minigun, although SwitchToNextWeapon can.
            if (weapons[weaponId].Unlocked && (ActiveWeapon == null || weaponId != ActiveWeapon.id) && weaponId != WeaponId.Minigun)
            {
                SwitchToWeapon(weaponId);
            }
        }

        public void SwitchToNextWeapon()
        {
            WeaponManager weaponManager = Singleton<WeaponManager>.Instance;
            List<WeaponId> weaponOrder = weaponManager.weaponOrder;
            int index = ActiveWeapon != null ? FindWeaponIndex(ActiveWeapon.id) : -1;

            // At the last index the clamp returns the same index, so the same-weapon check blocks
            // the switch; with 4 ids and the active one at 3, Clamp(4, 0, 3) = 3.
            WeaponId weaponId = weaponOrder[Mathf.Clamp(index + 1, 0, weaponOrder.Count - 1)];

            if (weapons[weaponId].Unlocked && (ActiveWeapon == null || weaponId != ActiveWeapon.id))
            {
                SwitchToWeapon(weaponId);
            }
        }

        public void SwitchToWeapon(WeaponId weaponId)
        {
            PickupManager pickupManager = Singleton<PickupManager>.Instance;
            // No switching at all while the berserker pickup is active.
            if (pickupManager.IsBerserkerActive())
            {
                return;
            }

            pendingWeaponId = weaponId;
            Message message = new Message(this.gameObject, this.gameObject, MessageType.WeaponHolster);
            // The current state handles the message; of the shown turret states only Idle acts on
            // it, by starting Holstering.
            this.StateMachine.HandleMessage(message);
        }

        public void ActivateWeapon(WeaponId weaponId)
        {
            if (ActiveWeapon != null)
            {
                ActiveWeapon.Scoped = false;
                ActiveWeapon.enabled = false;

                DisableActiveWeapon();
            }

            ActiveWeapon = weapons[weaponId];
            ActiveWeapon.gameObject.SetActive(true);
            ActiveWeapon.enabled = true;

            // The switch sound plays only when the AudioSource component is enabled.
            if (this.audio.enabled)
            {
                this.audio.Play();
            }
        }

        public Weapon CreateWeapon(Weapon weaponPrefab)
        {
            Vector3 position = weaponPrefab.transform.position;
            Quaternion rotation = weaponPrefab.transform.rotation;

            // Instantiated at the prefab's pose, then moved onto the turret's pose and parented,
            // so the offsets added below are in the turret's local space.
            GameObject weaponObject = (GameObject)Instantiate(weaponPrefab.gameObject, position, rotation);
            weaponObject.transform.position = this.transform.position;
            weaponObject.transform.rotation = this.transform.rotation;
            weaponObject.transform.parent = this.transform;

            Weapon weapon = weaponObject.transform.GetComponent<Weapon>();
            // With the default weaponOffset (0, 0, 0.2) and a weapon offset of (0.1, 0, 0), the
            // weapon sits at (0.1, 0, 0.2) relative to the turret.
            weaponObject.transform.localPosition += weaponOffset + weapon.offset;

            return weapon;
        }

        public void DisableActiveWeapon()
        {
            // Does nothing when no weapon is active.
            if (ActiveWeapon == null)
            {
                return;
            }

            ActiveWeapon.gameObject.SetActive(false);
        }

        /// <summary>
        /// Linear search of weaponOrder returning the first matching position, or -1 when the id is
        /// not listed.
        /// </summary>
        private int FindWeaponIndex(WeaponId weaponId)
        {
            WeaponManager weaponManager = Singleton<WeaponManager>.Instance;
            List<WeaponId> weaponOrder = weaponManager.weaponOrder;

            for (int i = 0; i < weaponOrder.Count; i++)
            {
                if (weaponOrder[i] == weaponId)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
