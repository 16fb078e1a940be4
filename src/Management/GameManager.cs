/*
 * Finds the scene's turret, player, main camera and their MouseLook components by tag once in
 * Awake, and exposes them to other code through this singleton. Pausing is expressed as a time
 * scale of 0, so IsPaused reads the time scale back rather than a flag. Each scene load goes
 * through Reset first. Reset clears profile events, unpauses, and saves the session unless the
 * scene being left is MainMenu.
 */
using System;
using UnityEngine;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management {
    public class GameManager : Singleton<GameManager> {

        public Turret Turret { get; private set; }
        public Player Player { get; private set; }
        public Camera MainCamera { get; private set; }
        public MouseLook MouseLookCamera { get; private set; }
        public MouseLook MouseLookTurret { get; private set; }

        public bool IsPaused { get { return Time.timeScale == 0; } set { SetPaused(value); } }

        protected override void Awake() {
            base.Awake();

            // Turret and player are optional per scene, and a missing tag leaves the property
            // null. The main camera is looked up without a check, so every scene using this needs
            // an object tagged MainCamera.
            GameObject turretObj = GameObject.FindGameObjectWithTag("Turret");
            if (turretObj) { Turret = turretObj.GetComponent<Turret>(); }

            GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
            if (playerObj) { Player = playerObj.GetComponent<Player>(); }

            MainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            MouseLookCamera = MainCamera.GetComponent<MouseLook>();
            if (Turret) { MouseLookTurret = Turret.GetComponent<MouseLook>(); }
        }

        void Start() {
        }

        void Update() {
        }

        public void OnGUI() {
        }

        public void SetPaused(bool paused) {
            Time.timeScale = paused ? 0 : 1;
            // Mouse look is toggled only when both components exist, so in a scene without a
            // turret, pausing changes only the time scale.
            if (MouseLookTurret && MouseLookCamera) {
                MouseLookTurret.enabled = !paused;
                MouseLookCamera.enabled = !paused;
            }
        }

        public void LoadMainMenu() {
            Reset();
            Application.LoadLevel("MainMenu");
        }

        public void LoadLevel(String levelName) {
            Reset();
            Application.LoadLevel(levelName);
        }

        public void ReloadLevel() {
            Reset();
            Application.LoadLevel(Application.loadedLevelName);
        }

        public void Quit() {
            Sparrow.GetInstance().Quit(false);
        }

        private void Reset() {
            PlayerProfile profile = PlayerProfile.Instance;
            profile.ResetEvents();
            Singleton<GameManager>.Instance.IsPaused = false;
            // This runs before the load, so loadedLevelName is still the scene being left. Leaving
            // a game level saves the session, and leaving the main menu does not.
            if (Application.loadedLevelName != "MainMenu") {
                Singleton<Session>.Instance.Save();
            }
        }
    }
}
