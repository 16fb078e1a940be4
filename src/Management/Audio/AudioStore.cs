/*
 * Declares an empty ScriptableObject type that holds no data or behavior.
 */
using UnityEngine;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management.Audio {

    public class AudioStore : ScriptableObject {
    }
}
