/*
 * Holds the weapon a loadout slot shows; Loadout.Reconstruct assigns it.
 */
using ZombieShooterXXL.Props.Weapons;
using UnityEngine;

namespace ZombieShooterXXL.GUI.Components.HUD
{
    [ExecuteInEditMode]
    public class LoadoutSlot : MonoBehaviour
    {
        public Weapon weapon;
    }
}
