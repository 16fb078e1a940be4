/*
 * Drives the main menu. Awake wires the sound and score buttons and listens to profile gold and
 * level events, OnEnable fills the level and money labels, and Update sends the Start input to the
 * level select menu and Escape or Back to quitting. In the background, Start spawns one zombie per
 * child of the AI paths root. Each zombie that finishes its path is despawned and replaced, so the
 * crowd size stays fixed. Sound state lives in AudioManager and is mirrored on the toggle icons
 * and the listener volume.
 */
using UnityEngine;
using ZombieShooterXXL.AI.Characters;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Audio;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.GUI.Menus
{
	public class MainMenu : Menu
	{
		public Button buttonStart;
		public Button buttonToggleSound;
		public Button buttonLeaderboard;
		public Button buttonScore;
		public SpriteText textLevel;
		public SpriteText textMoney;
		public SfAd _moreGames;

		private void Awake()
		{
			this.buttonToggleSound.OnClicked += OnSoundToggleClicked;
			this.buttonScore.OnClicked += OnScoreClicked;
			
			Screen.showCursor = true;
			// Applies the stored sound state at once, so the icons and volume match before any
			// click.
			SetSoundEnabled(AudioManager.Instance.SoundEnabled);

			var profile = PlayerProfile.Instance;
			profile.OnGoldChanged += OnGoldChanged;
			profile.OnLeveledUp += OnLevelChanged;
		}
		
		[ContextMenu("Test add money")]
		private void TestAddMoney()
		{
			PlayerProfile.Instance.Gold += 200;	
		}

		[ContextMenu("Reset starting setup")]
		private void ResetStartingSetup()
		{
			// Clears every saved PlayerPrefs key, not just menu settings.
			PlayerPrefs.DeleteAll();
		}

		private void Start()
		{
			// The number of children under pathsRoot sets how many zombies wander the menu, e.g.
			// four paths give four zombies.
			var ai = AIManager.Instance;
			var root = ai.pathsRoot;

			// Spawn some simpletons for starters
			for (int i = 0; i < root.transform.childCount; i++)
				SpawnZombie();
		}

		private void Update()
		{
            // GetButton is true on every frame the input is held, so these calls repeat for as
            // long as it is held.
            if (RewiredPlayer.player.GetButton("Start"))
                MenuManager.Instance.ActivateMenu<LevelSelectMenu>();

            if (Input.GetKeyDown(KeyCode.Escape) || RewiredPlayer.player.GetButton("Back"))
			    GameManager.Instance.Quit();
		}

		private void OnEnable()
		{
			var profile = PlayerProfile.Instance;
			OnLevelChanged(profile.Level);
            OnGoldChanged(profile.Gold);
		}

		private void OnLevelChanged(int newLevel)
		{
			var profile = PlayerProfile.Instance;
			// The text is read from the profile, not from the argument, e.g. "3/20" for level 3 of
			// 20.
			this.textLevel.Text = profile.Level + "/" + profile.MaxLevel;
		}

        private void OnGoldChanged(int newGold)
		{
			this.textMoney.Text = "$" + newGold;
		}
		

		private void OnStartClicked(GuiComponent sender)
		{
			GameManager.Instance.LoadLevel("Graveyard");
		}

		private void OnSoundToggleClicked(GuiComponent sender)
		{
			SetSoundEnabled(!AudioManager.Instance.SoundEnabled);
		}

		private void OnScoreClicked(GuiComponent sender)
		{
			Debug.Log("Show score");
		}

		private void SpawnZombie()
		{
			var factory = AIManager.Instance.GetFactory(CharacterType.Zombie);
			var character = factory.Spawn();
			// Without a path the factory spawns nothing.
			if (character == null)
				return;

			// Menu zombies only walk their path, and the subscription lets OnPathFinished replace
			// each one in turn.
			character.canJump = false;
			character.PathFollower.OnPathFinished += OnPathFinished;
		}

		private void SetSoundEnabled(bool enabled)
		{
			var audio = AudioManager.Instance;
			audio.SoundEnabled = enabled;
			
			// The toggle button needs children named On and Off, because the lookup returns null
			// otherwise and the SetActive calls below would fail.
			var soundIcon = buttonToggleSound.transform.FindChild("On");
			var muteIcon = buttonToggleSound.transform.FindChild("Off");
			
			soundIcon.gameObject.SetActive(audio.SoundEnabled);
			muteIcon.gameObject.SetActive(!audio.SoundEnabled);
			AudioListener.volume = audio.SoundEnabled ? 1f : 0f;
		}
		
		private void OnPathFinished(ZombieShooterXXL.AI.Pathing.PathFollower pathfollower, ZombieShooterXXL.AI.Pathing.Path path)
		{
			var character = pathfollower.GetComponent<ZombieShooterXXL.AI.Characters.GenericCharacter.Character>();
			
			// Despawns first and then spawns, so each finished zombie is swapped for exactly one
			// new one.
			character.Despawn(false);
			SpawnZombie();
		}
	}
}
