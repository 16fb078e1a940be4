/*
 * In-game heads-up display, a singleton kept in sync with the player profile and session through
 * their change events. Awake registers the fire button with InputManager, wires the pause, reload
 * and upgrade buttons, subscribes to XP, level, gold and score changes, then draws the current
 * values once. Only level changes after startup show the level-up sprite. ApplyScratch places a
 * scratch effect for a hit and flashes an edge indicator when the hit is off screen;
 * ShowBuyMoreAmmo shows the ammo message while pulsing the upgrade button.
 */
using UnityEngine;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.GUI.Components.HUD;
using ZombieShooterXXL.GUI.Components.MessageDisplay;
using ZombieShooterXXL.GUI.Effects;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.GUI.Menus
{
    public class Hud : Singleton<Hud>
    {
        public TextMesh textScore = null;
        public TextMesh textCombo = null;
        public TextMesh textLevel = null;
        public TextMesh textGold = null;
        public TextMesh textAmmo = null;

        public Bar barLevelProgress = null;

        public HealthBar barHealth = null;

        public MessageDisplay messageDisplay = null;

        public GuiComponent scope = null;

        public Button buttonFire = null;
        public Button buttonReload = null;
        public Button buttonUpgrade = null;

        public Loadout loadout = null;
        public WaveIndicator waveIndicator = null;
        public WeaponUnlockedIndicator weaponUnlockedIndicator = null;

        public BerserkerOverlay berserkerOverlay = null;
        public Button buttonPause = null;

        public GuiManager GuiManager {
            // Fetched from the parent transform on first read and cached; a null result is looked
            // up again on the next read, and the setter can supply it instead.
            get { return this.guiManager ?? (this.guiManager = transform.parent.GetComponent<GuiManager>()); }
            set { this.guiManager = value; }
        }

        private GuiManager guiManager;

        public PickupEffectBar pickupEffectBar = null;

        public Sprite spriteLevelUp = null;
        public Sprite spriteAmmoGone = null;

        public GameObject damageIndicatorLeft;
        public GameObject damageIndicatorRight;
        public GameObject scratch;

        #region Singleton
        protected override void Awake()
        {
            base.Awake();
            // The on-screen fire button is registered under the "Fire1" input name.
            InputManager.Instance.RegisterButton("Fire1", this.buttonFire);
            this.buttonPause.OnClicked += OnPauseClicked;
            this.buttonReload.OnClicked += OnReloadClicked;
            this.buttonUpgrade.OnClicked += OnUpgradeClicked;
            PlayerProfile profile = PlayerProfile.Instance;
            profile.OnXpChanged += this.UpdateLevelProgress;
            profile.OnLeveledUp += this.UpdateLevel;
            profile.OnGoldChanged += this.UpdateGold;

            Session session = Session.Instance;
            session.OnScoreChanged += this.UpdateScore;

            // Initial draw after subscribing; passing false keeps the level-up sprite from showing
            // at startup.
            this.UpdateLevelProgress(profile.Xp);
            this.UpdateLevel(profile.Level, false);
            this.UpdateGold(profile.Gold);
            this.UpdateScore(session.Score);
        }

        #endregion Singleton

        #region Action
        private void OnEnable()
        {
            // Each time the HUD is shown, any fade or pulse on the upgrade button, such as the one
            // from ShowBuyMoreAmmo, is stopped and its alpha reset to fully opaque.
            Fader f = buttonUpgrade.GetComponent<Fader>();
            f.Stop();
            f.Alpha = 1f;
            // Hidden during play; GameOverMenu and LevelSelectMenu show it again.
            Screen.showCursor = false;
        }

        private void Update()
        {

            // Start opens the pause menu just as the pause button does; neither calls SetPaused
            // here, unlike the upgrade button.
            if (RewiredPlayer.player.GetButtonDown("Start"))
            {
                Singleton<MenuManager>.Instance.ActivateMenu<PauseMenu>();
            }
        }

        private void OnPauseClicked(GuiComponent sender)
        {
            Singleton<MenuManager>.Instance.ActivateMenu<PauseMenu>();
        }

        private void OnReloadClicked(GuiComponent sender)
        {
            Turret turret = GameManager.Instance.Turret;
            // With no turret the click does nothing.
            if (turret != null)
            {
                Weapon weapon = turret.ActiveWeapon;
                weapon.Reload(true);
            }
        }

        private void OnUpgradeClicked(GuiComponent sender)
        {
            // The game is paused before the upgrade shop opens.
            GameManager.Instance.SetPaused(true);
            MenuManager.Instance.ActivateMenu<UpgradeShopMenu>();
        }

        #endregion Action

        #region Singleton
        private void UpdateLevelProgress(int newXp)
        {
            this.barLevelProgress.Progress = PlayerProfile.Instance.GetLevelProgress();
        }

        /// <summary>
        /// Event handler for OnLeveledUp, so every later level change shows the level-up sprite.
        /// </summary>
        private void UpdateLevel(int newLevel) {
            UpdateLevel(newLevel, true);
        }

        private void UpdateLevel(int newLevel, bool showMessage)
        {
            this.textLevel.text = newLevel.ToString();
            if(showMessage)
                this.messageDisplay.ShowSprite(spriteLevelUp);
        }

        private void UpdateGold(int newGold)
        {
            PlayerProfile profile = PlayerProfile.Instance;
            // The label reads profile.Gold, not the event's argument.
            this.textGold.text = profile.Gold.ToString();
        }

        private void UpdateScore(int newScore)
        {
            this.textScore.text = newScore.ToString();
        }

        #endregion Singleton

        #region Action
        [ContextMenu("Scratch")]
        public void ApplyScratch(Vector3 position)
        {
            var playerCamera = transform.root.GetComponent<Camera>();
            var gameCamera = GameManager.Instance.MainCamera;

            if (!playerCamera || !gameCamera)
                return;

            GameObject scratchGo = (GameObject)UnityEngine.Object.Instantiate(this.scratch);
            scratchGo.transform.parent = this.transform;

            // Viewport x runs from 0 at the left edge to 1 at the right and falls outside that
            // range for off-screen positions.
            var screenPos = gameCamera.WorldToViewportPoint(position);
            // Left-half hits clamp to 0.2–0.5 and right-half hits to 0.5–0.8, e.g. x -0.3 becomes
            // 0.2 and x 0.9 becomes 0.8; y is random between 0.4 and 0.6.
            var xMin = (screenPos.x > 0.5f) ? 0.5f : 0.2f;
            var xMax = (screenPos.x <= 0.5f) ? 0.5f : 0.8f;
            var newScreenPos = new Vector3(Mathf.Clamp(screenPos.x, xMin, xMax), UnityEngine.Random.Range(0.4f, 0.6f));
            scratchGo.transform.position = playerCamera.ViewportToWorldPoint(newScreenPos);
            // Scratches at or left of center tilt 45 degrees, those right of it -15.
            var zRotation = (newScreenPos.x <= 0.5f) ? 45f : -15f;
            scratchGo.transform.rotation = Quaternion.Euler(new Vector3(0, 0, zRotation));

            // Uses the unclamped x, so the side indicators fade in only for hits off screen;
            // on-screen hits get just the scratch.
            if (screenPos.x < 0)
            {
                Fader fader = this.damageIndicatorLeft.GetComponent<Fader>();
                fader.gameObject.SetActive(true);
                fader.FadeOut(0.5f);
            }else if (screenPos.x > 1)
            {
                Fader fader = this.damageIndicatorRight.GetComponent<Fader>();
                fader.gameObject.SetActive(true);
                fader.FadeOut(0.5f);
            }
        }

        [ContextMenu("Show ammo gone")]
        public void ShowBuyMoreAmmo()
        {
            float pulseDuration = 2f;

            // The same 7-second duration goes to the message and to Pulsate, along with the
            // 2-second pulse value.
            float messageDuration = 7f;
            var message = new Message(this.spriteAmmoGone, messageDuration);
            this.messageDisplay.ShowMessageImmediate(message);

            Fader fader = this.buttonUpgrade.GetComponent<Fader>();
            fader.Pulsate(messageDuration, pulseDuration, true, true);
        }

        #endregion Action
    }
}
