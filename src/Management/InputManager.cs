/*
 * Merges two input sources for each named control: Unity's input axes and on-screen GUI buttons
 * registered under that name. Buttons report presses and releases through events that update a
 * down state kept per name. A rising edge also records a click, which LateUpdate clears, so
 * IsClicked reports it only until the next LateUpdate. LateUpdate also polls Rewired for reload
 * and weapon-switch actions and breaks into the editor while P is held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.Props.Turrets;
using ZombieShooterXXL.Props.Weapons.States;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management {
    public class InputManager : Singleton<InputManager> {

        private bool useKeys;

        /// <summary>
        /// Several buttons can map to one name and share one down entry, so whichever button
        /// reports last sets it.
        /// </summary>
        private Dictionary<Button, string> buttons = new Dictionary<Button, string>();
        private Dictionary<string, bool> buttonsDown = new Dictionary<string, bool>();
        private HashSet<string> clicked = new HashSet<string>();

        protected override void Awake() {
            base.Awake();
            useKeys = true;
        }

        void LateUpdate() {
            UpdateDebugControls();
            if (clicked.Count > 0) { clicked.Clear(); }
        }

        public void RegisterButton(string name, Button button) {
            buttons[button] = name;
            // A name registered again keeps its current down state instead of being reset.
            if (!buttonsDown.ContainsKey(name)) { buttonsDown[name] = false; }
            button.OnPressedDown += OnButtonStateChanged;
            button.OnPressedUp += OnButtonStateChanged;
            button.onDestroy += OnButtonDestroy;
        }

        void OnButtonStateChanged(GuiComponent sender) {
            Button button = (Button)sender;
            string name = buttons[button];
            SetDown(name, button.IsDown);
        }

        void OnButtonDestroy(GuiComponent sender) {
            Button button = (Button)sender;
            buttons.Remove(button);
        }

        void UpdateDebugControls() {
            // Each press acts once; a scene without a turret or weapon ignores these.
            if (RewiredPlayer.player.GetButtonDown("Reload")) {
                Turret turret = GameManager.Instance.Turret;
                if (turret && turret.ActiveWeapon) turret.ActiveWeapon.StateMachine.ChangeState(new Reloading());
            }

            if (RewiredPlayer.player.GetButtonDown("SwitchLeft")) {
                Turret turret = GameManager.Instance.Turret;
                if (turret) turret.SwitchToPreviousWeapon();
            }

            if (RewiredPlayer.player.GetButtonDown("SwitchRight")) {
                Turret turret = GameManager.Instance.Turret;
                if (turret) turret.SwitchToNextWeapon();
            }

            if (Input.GetKey(KeyCode.P)) {
                Debug.Break();
            }
        }

        public bool IsDown(string name) {
            if (useKeys) {
                // With keys enabled, the named input axis and any registered button are OR-ed
                // together; an unregistered name falls back to the axis alone.
                return (buttonsDown.ContainsKey(name)) ? Input.GetButton(name) || buttonsDown[name] : Input.GetButton(name);
            } else {
                return (buttonsDown.ContainsKey(name)) ? buttonsDown[name] : false;
            }
        }

        public bool IsClicked(string name) {
            if (useKeys) {
                return Input.GetButtonDown(name) || clicked.Contains(name);
            } else {
                return clicked.Contains(name);
            }
        }

        public void SetDown(string name, bool down) {
            // Names that no button registered are ignored. Only a change from up to down records a
            // click, so holding a button doesn't repeat it.
            if (!buttonsDown.ContainsKey(name)) { return; }
            if (!buttonsDown[name] && down) { clicked.Add(name); }
            buttonsDown[name] = down;
        }
    }
}
