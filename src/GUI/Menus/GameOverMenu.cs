/*
 * End-of-session screen. When pushed onto the menu stack, Reconstruct stops the turret, its weapon
 * and mouse look, hides the HUD, and fills labels with session totals and level progress from the
 * player profile. Replay waits for the leave animation to finish before reloading the current
 * scene, while Next, Escape or Back go to the main menu. Keyboard and controller input is ignored
 * while an ad is active.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.GUI.Menus
{
    public class GameOverMenu : Menu
    {
        public SpriteText textCurrentLevel = null;
        public SpriteText textNextLevel = null;
        public SpriteText textXpToNextLevel = null;
        public SpriteText textHeadshots = null;
        public SpriteText textMultiKills = null;
        public SpriteText textTotalScore = null;
        public SpriteText textWavesComplete = null;
        public SpriteText textZombiesKilled = null;
        public SpriteText textGoldCollected = null;
        public SpriteText textXpCollected = null;

        public Bar barLevelProgress = null;

        public Button buttonScore = null;
        public Button buttonUpgrade = null;
        public Button buttonReplay = null;
        public Button buttonNext = null;

        public GuiComponent titleLose = null;
        public GuiComponent titleWin = null;

        private GuiAnimation guiAnimation;

        private void Awake()
        {
            this.guiAnimation = this.GetComponent<GuiAnimation>();
            // Shown for the menu; Hud.OnEnable hides it again when the HUD returns.
            Screen.showCursor = true;   
            this.buttonReplay.OnClicked += OnReplayClicked;
            this.buttonNext.OnClicked += OnNextClicked;
        }

        #region Action
        private void Update()
        {
            // While an ad is active, Escape and Back do nothing here.
            if (SfAd.IsAdActive())
                return;

            if (Input.GetKeyDown(KeyCode.Escape) || RewiredPlayer.player.GetButton("Back"))
            {
                GameManager.Instance.LoadMainMenu();
            }
        }
        #endregion Action

        #region Delegates

        private void OnReplayClicked(GuiComponent sender)
        {
            // ReplayLevel runs only when the animation reports its leave finished, so the scene
            // reload waits for the menu to animate out after Disable.
            this.guiAnimation.onLeaveAnimationFinished += this.ReplayLevel;
            this.guiAnimation.Disable();
        }

        private void OnNextClicked(GuiComponent sender)
        {
            GameManager.Instance.LoadMainMenu();
        }

        #endregion Delegates

        public override void OnStacked()
        {
            this.Reconstruct();
        }

        public void Reconstruct()
        {
            GameManager gameManager = GameManager.Instance;
            // The scope is turned off while the weapon is still enabled, then mouse look, weapon
            // and turret are disabled so no aiming or firing continues behind the menu.
            gameManager.Turret.ActiveWeapon.Scoped = false;
            gameManager.MouseLookCamera.enabled = false;
            gameManager.MouseLookTurret.enabled = false;
            gameManager.Turret.ActiveWeapon.enabled = false;
            gameManager.Turret.enabled = false;

            Hud hud = Hud.Instance;
            hud.gameObject.SetActive(false);

            Session session = Session.Instance;
            // Kills and headshots come from the combined weapon statistics; the other totals come
            // straight from the session.
            WeaponStatistics stats = session.GetCombinedStatistics();

            this.textZombiesKilled.Text = stats.kills.ToString();
            this.textHeadshots.Text = stats.headshots.ToString();
            this.textMultiKills.Text = session.MultiKills.ToString();
            this.textWavesComplete.Text = session.WavesCompleted.ToString();
            this.textTotalScore.Text = session.Score.ToString();
            this.textXpCollected.Text = session.Xp.ToString();
            textGoldCollected.Text = session.Gold + "$";

            PlayerProfile playerProfile = PlayerProfile.Instance;
            
            int currentLevel = playerProfile.Level;
            this.textCurrentLevel.Text = currentLevel.ToString();
            this.textNextLevel.Text = (currentLevel + 1).ToString();

            this.barLevelProgress.Progress = playerProfile.GetLevelProgress();
            // Remaining XP is the next level's value minus current XP; if CalculateLevelXp(8)
            // returns 1500 and Xp is 1200, the label shows 300.
            int xpToNextLevel = playerProfile.CalculateLevelXp(currentLevel + 1) - playerProfile.Xp;
            textXpToNextLevel.Text = xpToNextLevel.ToString();
    }
    
        private void ReplayLevel()
        {
            PlayerProfile playerProfile = PlayerProfile.Instance;
            // Profile events are reset before the reload; Hud's Awake in the reloaded scene
            // subscribes to them again.
            playerProfile.ResetEvents();

            string currentLevel = Application.loadedLevelName;
            Application.LoadLevel(currentLevel);
        }
    }
}
