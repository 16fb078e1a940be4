using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZombieShooterXXL.Management.Waves
{
    /// <summary>
    /// Defines a wave, including groups served in the wave.
    /// </summary>
    public class Wave : MonoBehaviour, IEnumerable
    {
        public bool shuffleGroups;

        /// <summary>
        /// List of groups in this wave.
        /// </summary>
        [HideInInspector] public List<Group> groups;

	    /// <summary>
	    /// Initializes the waves and its groups, configuring shuffling.
	    /// </summary>
	    private void Awake()
	    {
            // Only direct children carrying a Group component are collected, in hierarchy order.
            groups = new List<Group>();

            // Add groups
            foreach (Transform child in transform)
            {
                var group = child.GetComponent<Group>();
                if (!group)
                    continue;

                groups.Add(group);
            }

            // Shuffle, if set
		    if (shuffleGroups)
		    {
		        // Sorting by fresh GUIDs gives a random order each time the wave awakes.
		        groups = groups.OrderBy(a => Guid.NewGuid()).ToList();
		    }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetGroupEnumerator();
        }

        /// <summary>
        /// Obtain an iterator over the waves groups. May be shuffled, if <see cref="shuffleGroups"/> is set to true.
        /// </summary>
        public List<Group>.Enumerator GetGroupEnumerator()
	    {
	        // Returns the list's struct enumerator, which throws if groups is changed during
	        // iteration.
	        return groups.GetEnumerator();
	    }
    }
}
