/*
 * Base class for humanoid characters. Awake runs the Character set-up and then, when useArmor is
 * on, attaches one random item from each non-empty equipment list to the matching bone of
 * HumanoidStructure and links the item back to this character. Start picks an initial state only
 * if none is set yet. That is Running or Walking (depending on canRun) while a path is followed,
 * and Idling otherwise. Flinch sends the first flinch to Flinching and any later one to Crawling.
 */
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.AI.Pathing;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.AI.Characters.GenericCharacter.States.Movement;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Killing;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Tools.Model;

namespace ZombieShooterXXL.AI.Characters.Humanoid
{
  public class Humanoid : Character
  {
    public bool useArmor;
    /// <summary>
    /// Candidate items for each slot; an empty list leaves that slot bare.
    /// </summary>
    public List<EquipmentItem> weaponsLeft;
    public List<EquipmentItem> weaponsRight;
    public List<EquipmentItem> chestPieces;
    public List<EquipmentItem> helmets;

    /// <summary>
    /// Assigned in EquipArmor only when useArmor is on.
    /// </summary>
    public HumanoidStructure HumanoidStructure { get; protected set; }


    protected EquipmentItem weaponLeft;
    protected EquipmentItem weaponRight;
    protected EquipmentItem chestPiece;
    protected EquipmentItem helmet;

    public override void Awake()
    {
      base.Awake();

      EquipArmor();

    }

    /// <summary>
    /// The context menu entry lets the equipment be rolled again from the inspector, picking fresh
    /// random items.
    /// </summary>
    [ContextMenu("Equip armor")]
    private void EquipArmor() {
      if (!useArmor) return;

      HumanoidStructure = GetComponent<HumanoidStructure>();
      // Indices are drawn before the count checks; int Random.Range(0, 0) returns 0, and that
      // index goes unused because its slot is skipped.
      var weaponLeftIndex = Random.Range(0, weaponsLeft.Count);
      var weaponRightIndex = Random.Range(0, weaponsRight.Count);
      var chestPieceIndex = Random.Range(0, chestPieces.Count);
      var helmetIndex = Random.Range(0, helmets.Count);
      if (weaponsLeft.Count > 0)
      {
        weaponLeft = HumanoidStructure.Attach(HumanoidStructure.handLeft, weaponsLeft[weaponLeftIndex]);
        weaponLeft.Character = this;
      }

      if (weaponsRight.Count > 0)
      {
        weaponRight = HumanoidStructure.Attach(HumanoidStructure.handRight, weaponsRight[weaponRightIndex]);
        weaponRight.Character = this;
      }

      if (chestPieces.Count > 0)
      {
        chestPiece = HumanoidStructure.Attach(HumanoidStructure.chest, chestPieces[chestPieceIndex]);
        chestPiece.Character = this;
      }

      if (helmets.Count > 0)
      {
        helmet = HumanoidStructure.Attach(HumanoidStructure.head, helmets[helmetIndex]);
        helmet.Character = this;
      }
    }

    public override void Start()
    {
      base.Start();

      ConfigureInitialState();
    }

    protected virtual void ConfigureInitialState() {
      // A state that was already chosen before Start is kept.
      if (StateMachine.CurrentState != null) {
        return;
      }

      if (PathFollower.IsFollowing) {
        ChangeState(canRun ? CharacterStates.Running : CharacterStates.Walking);
      } else {
        ChangeState(CharacterStates.Idling);
      }
    }

    public override void Flinch()
    {
      // Go down on knees and crawl right away if the character is hit multiple times.
      if (flinchCount >= 1)
      {
        // For example, the first flinch finds flinchCount at 0, raises it to 1 and flinches. The
        // next one crawls, and since the count is not raised here, every flinch after that crawls
        // too.
        ChangeState(CharacterStates.Crawling);
      }
      else
      {
        ++flinchCount;
        ChangeState(CharacterStates.Flinching);
      }
    }
  }
}
