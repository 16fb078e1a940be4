/*
 * Level-select screen whose back button closes it through MenuManager. The cursor is shown when it
 * is created, and the level label is refreshed on every enable.
 */
using ZombieShooterXXL.GUI.Components;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;
using ZombieShooterXXL.Tools;
using UnityEngine;

namespace ZombieShooterXXL.GUI.Menus
{
    public class LevelSelectMenu : Menu
    {
        public ScrollView scrollViewLevels = null;

        public Button buttonBack = null;

        public SpriteText textLevel = null;

        private void Awake()
        {
            buttonBack.OnClicked  += OnBackButtonClicked;
            Screen.showCursor = true;   
        }

        private void OnEnable()
        {
            PlayerProfile profile = PlayerProfile.Instance;
            // Re-read on each enable so the label shows current over maximum, e.g. "7/20".
            textLevel.Text = profile.Level + "/" + profile.MaxLevel;
        }

        #region Action

        private void OnBackButtonClicked(GuiComponent sender)
        {
            Singleton<MenuManager>.Instance.DeactivateMenu();
        }

        #endregion Action
    }

}
