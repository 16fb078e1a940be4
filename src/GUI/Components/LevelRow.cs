/*
 * Shows one selectable level. Initialize hooks the choose button and fills in the high score and
 * last wave from PlayerPrefs keys built from levelName. Refresh, run on every enable, shows the
 * unlock panel only while the profile level is below unlockAtLevel. Clicking loads the level
 * through GameManager only if it is unlocked and has a name.
 */
using UnityEngine;
using ZombieShooterXXL.Tools;
using ZombieShooterXXL.Management;
using ZombieShooterXXL.Management.Statistics;

namespace ZombieShooterXXL.GUI.Components
{
    [ExecuteInEditMode]
    public class LevelRow : GuiComponent
    {

        #region Variables

        public string levelName;
        public int unlockAtLevel;

        public SpriteRenderer spriteRendererBackground;
        public SpriteText textHighscore;
        public SpriteText textUnlockLevel;
        public TextMesh textLastWave;
        public TextMesh textWavesTotal;
        public Button buttonChoose;
      

        #endregion

        #region Public methods

        public bool IsUnlocked
        {
            get
            {
                PlayerProfile profile = PlayerProfile.Instance;
                // e.g. unlockAtLevel 5: profile level 4 is locked, 5 or more is unlocked.
                return profile.Level >= unlockAtLevel;
            }
        }

        #endregion
        

        #region Unity callbacks

        protected override void OnEnable()
        {
            base.OnEnable();
            // base.OnEnable initializes only once, so Refresh is called here to update the lock
            // state on every enable.
            Refresh();
        }

        protected override void Initialize()
        {
            // Initialize runs once per component, so the handler is added only once.
            buttonChoose.OnClicked += OnLevelSelected;

            // With an empty levelName the texts keep their authored values.
            if (levelName.Length > 0)
            {
                // e.g. levelName "City" reads key "HighscoreLevelCity"; a missing key yields 0.
                int highScore = PlayerPrefs.GetInt("HighscoreLevel" + levelName, 0);
                textHighscore.Text = highScore.ToString();

                int lastWave = PlayerPrefs.GetInt("LastWave" + levelName, 0);
                textLastWave.text = lastWave.ToString();

                textWavesTotal.text = 10 + "";

            }
        }

        private void OnLevelSelected(GuiComponent sender)
        {
            if (!IsUnlocked)
                return;

            if (levelName.Length == 0)
                return;

            GameManager.Instance.LoadLevel(levelName);
        }

        #endregion

        #region Unity callbacks

        [ContextMenu("Refresh")]
        public override void Refresh()
        {
            base.Refresh();

            if (textUnlockLevel == null)
                return;

            Transform tr = textUnlockLevel.transform.parent;
            // The parent of the unlock-level text is the lock panel, shown only while locked.
            tr.gameObject.SetActive(!IsUnlocked);

            textUnlockLevel.Text = unlockAtLevel.ToString();
        }

        #endregion
    }
}
