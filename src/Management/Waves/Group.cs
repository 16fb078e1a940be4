using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.AI.Characters;

namespace ZombieShooterXXL.Management.Waves
{
    /// <summary>
    /// Defines a wave group, assigning a set of creatures to the group. Ensures random character generation is
    /// limited to a valid set of characters.
    /// </summary>
    public class Group : MonoBehaviour
    {
        /// <summary>
        /// Decides if creatures in this group can run.
        /// </summary>
        public bool canCreaturesRun;
        /// <summary>
        /// Each chance is a percentage from 0 to 100, set in the inspector.
        /// </summary>
        [Range(0, 100)] public float runChance = 25;

        /// <summary>
        /// Decides if creatures in this group can use the unburrow.
        /// </summary>
        public bool canCreaturesUnburrow;
        [Range(0, 100)] public float unburrowChance = 15;

        /// <summary>
        /// Decides if creatures in this group can jump.
        /// </summary>
        public bool canCreaturesJump;
        /// <summary>
        /// Like the other chances, this is a percentage from 0 to 100.
        /// </summary>
        [Range(0,100)] public float jumpingCreatureChance = 50;

        /// <summary>
        /// Defines the character types that can be spawned. Will spawn all characters simultaneously, unless the 
        /// respective <see cref="WaveManager"/> limits the maximum character count.
        /// </summary>
        public List<CharacterType> creatures;
    }
}
