/*
 * Humanoid with its own SurvivorStateFactory and a scoreReward of -500, set after base.Awake so it
 * wins over any value the base set-up assigns. Start always switches to Running after Humanoid has
 * picked an initial state.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Characters.Humanoid;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.AI.Characters.Survivor.States;

namespace ZombieShooterXXL.AI.Characters.Survivor
{
  public class Survivor : Humanoid.Humanoid
  {

    public override void Awake()
    {
      base.Awake();

      scoreReward = -500;
    }

    public override void Start()
    {
      base.Start();

      ChangeState(CharacterStates.Running);
    }

    protected override void InitializeStateFactory()
    {
      StateFactory = new SurvivorStateFactory();
    }
  }
}
