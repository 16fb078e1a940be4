/*
 * Pause overlay: being stacked pauses the game and being unstacked unpauses it, while Resume or
 * the Start input clears the pause and pops the menu. The other buttons reload the level, open the
 * upgrade shop, toggle sound, or save the session and return to the main menu. Sound state is kept
 * in PlayerPrefs here rather than in AudioManager.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.GUI.Menus.CashShop;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.GUI.Menus
{
	public class PauseMenu : Menu
	{
		public Button buttonResume;
		public Button buttonReplay;
		public Button buttonUpgrade;
		public Button buttonShop;
		public Button buttonSound;
		public Button buttonHome;
		public Button buttonLeaderboard;
		public SpriteText textLevel;
		public SpriteText textGold;

		private bool soundEnabled
		{
			// A missing key reads as 1, so sound defaults to on.
			get { return PlayerPrefs.GetInt("SoundEnabled", 1) == 1; }
			set { PlayerPrefs.SetInt("SoundEnabled", value ? 1 : 0); }
		}

		private void Awake()
		{
			this.buttonResume.OnClicked += OnResumeClicked;
			this.buttonReplay.OnClicked += OnReplayClicked;
			this.buttonUpgrade.OnClicked += OnUpgradeClicked;
			this.buttonSound.OnClicked += OnSoundClicked;
			this.buttonHome.OnClicked += OnHomeClicked;
			
			Screen.showCursor = true;
		}

		private void Update()
		{
            if (RewiredPlayer.player.GetButtonDown("Start"))
			{
				// GetButtonDown fires once per press, so a single press resumes.
				GameManager.Instance.IsPaused = false;
				MenuManager.Instance.DeactivateMenu();
			}

			// The cursor is forced visible on every frame while this menu is active.
			Screen.showCursor = true;
		}

		private void OnEnable()
		{
			SetSoundEnabled(soundEnabled);

			var profile = PlayerProfile.Instance;
			textLevel.Text = profile.Level + "/" + profile.MaxLevel;
			textGold.Text = "$" + profile.Gold;
		}

		public override void OnStacked()
		{
			GameManager.Instance.IsPaused = true;
		}

		public override void OnUnstacked()
		{
			GameManager.Instance.IsPaused = false;
		}

		private void OnResumeClicked(GuiComponent sender)
		{
			GameManager.Instance.IsPaused = false;
			MenuManager.Instance.DeactivateMenu();
		}

		private void OnReplayClicked(GuiComponent sender)
		{
			GameManager.Instance.ReloadLevel();
		}

		private void OnUpgradeClicked(GuiComponent sender)
		{
			MenuManager.Instance.ActivateMenu<UpgradeShopMenu>();
		}

		private void OnShopClicked(GuiComponent sender)
		{
			MenuManager.Instance.ActivateMenu<CashShop.CashShop>();
		}

		private void OnSoundClicked(GuiComponent sender)
		{
			SetSoundEnabled(!soundEnabled);
		}

		private void OnHomeClicked(GuiComponent sender)
		{
			// Saves the session before the scene changes.
			Session.Instance.Save();
			GameManager.Instance.LoadMainMenu();
		}

		private void SetSoundEnabled(bool enabled)
		{
			soundEnabled = enabled;

			// Expects children named On and Off under the sound button.
			var soundIcon = buttonSound.transform.FindChild("On");
			var muteIcon = buttonSound.transform.FindChild("Off");
			
			soundIcon.gameObject.SetActive(soundEnabled);
			muteIcon.gameObject.SetActive(!soundEnabled);
			// Volume is all or nothing: 1 when on and 0 when muted.
			AudioListener.volume = soundEnabled ? 1f : 0f;
		}
	}
}
