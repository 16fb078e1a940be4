/*
 * Keeps open menus on a stack whose top is the only visible one, and hides the HUD while any menu
 * is open. Activating hides the current top, optionally clears the stack, then pushes the new menu
 * and shows it, with its GuiAnimation when animating. Deactivating pops the top and shows the menu
 * beneath. When the stack empties, it restores the HUD, hides the background and unpauses. Escape
 * pops the top menu, or opens the pause menu when none is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZombieShooterXXL.GUI;
using ZombieShooterXXL.GUI.Menus;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management {
    public class MenuManager : Singleton<MenuManager> {

        private Stack<Menu> menuStack = new Stack<Menu>();

        public Transform menuRoot;
        public GameObject background;
        public Menu startingMenu;

        public Menu ActiveMenu { get { return (menuStack.Count > 0) ? menuStack.Peek() : null; } }

        protected override void Awake() {
            base.Awake();
            if (startingMenu != null) {
                ActivateMenu(startingMenu);
            }
        }

        void Update() {
            // With no menu open, Escape works only in scenes with a HUD; with a menu open, it
            // works only if that menu allows going back.
            bool inHud = (ActiveMenu == null) ? Hud.Instance != null : !ActiveMenu.disableBackButton;
            if (Input.GetKeyDown(KeyCode.Escape) && inHud) {
                DeactivateMenu();
            }
        }

        public void ActivateMenu<T>() where T : Menu {
            ActivateMenu<T>(true);
        }

        public void ActivateMenu<T>(bool animate) where T : Menu {
            T menu = GetMenu<T>();
            if (menu != null) {
                ActivateMenu(menu, animate);
            } else {
                Debug.LogWarning("Unable to activate menu \"" + typeof(T).Name + "\" because it couldn't be found.");
            }
        }

        public void ActivateMenu(Menu menu) {
            ActivateMenu(menu, true);
        }

        public void ActivateMenu(Menu menu, bool animate) {
            // The visible menu is hidden before a menu that clears the stack calls OnUnstacked on
            // every stacked menu.
            if (ActiveMenu != null) { ActiveMenu.gameObject.SetActive(false); }
            if (menu.clearMenuStack) { EraseStack(); }
            
            Hud hud = Hud.Instance;
            if (hud != null) { hud.gameObject.SetActive(false); }

            menuStack.Push(menu);
            menu.OnStacked();

            if (animate) {
                GuiAnimation animation = menu.GetComponent<GuiAnimation>();
                if (animation) {
                    animation.Enable();
                } else {
                    menu.gameObject.SetActive(true);
                }
            } else {
                menu.gameObject.SetActive(true);
            }

            SetBackgroundEnabled(true);
        }

        public Menu DeactivateMenu() {
            if (menuStack.Count == 0) {
                // An empty stack means no menu is showing, so deactivating opens the pause menu
                // instead, without animation, and returns null.
                ActivateMenu<PauseMenu>(false);
                return null;
            }

            Menu menu = menuStack.Pop();
            menu.gameObject.SetActive(false);
            menu.OnUnstacked();

            if (ActiveMenu != null) { ActiveMenu.gameObject.SetActive(true); }

            if (menuStack.Count == 0) {
                SetBackgroundEnabled(false);

                Hud hud = Hud.Instance;
                if (hud != null) { hud.gameObject.SetActive(true); }
                GameManager.Instance.SetPaused(false);
            }

            return menu;
        }

        public T GetMenu<T>() where T : Menu {
            // Inactive children are searched too, because menus off the stack are inactive. The
            // first match in hierarchy order wins.
            Component[] c = menuRoot.GetComponentsInChildren(typeof(T), true);
            if (c.Length > 0) { return (T)c[0]; }
            return null;
        }

        public void EraseStack() {
            // Enumerating a stack runs from top to bottom, so menus are told they are unstacked in
            // the reverse of their opening order.
            foreach (Menu menu in menuStack) {
                menu.OnUnstacked();
            }
            menuStack.Clear();
        }

        private void SetBackgroundEnabled(bool enabled) {
            if (background == null) { return; }
            if (enabled && !background.activeSelf) {
                background.SetActive(true);
            } else if (!enabled && background.activeSelf) {
                background.SetActive(false);
            }
        }
    }
}
