/*
 * Maps characters to sprites using two parallel inspector lists and turns a string into the list
 * of matching sprites. The lookup dictionary is built on the first GetSprites call, or from the
 * Reload context menu, by pairing characters[i] with characterSprites[i].
 */
namespace ZombieShooterXXL.GUI.Font
{
    using System.Collections.Generic;
    using UnityEngine;

    public class SpriteFont : MonoBehaviour
    {
        #region Variables

        public List<string> characters;
        public List<Sprite> characterSprites;
        private Dictionary<char, Sprite> registry;

        #endregion

        public List<Sprite> GetSprites(string text)
        {
            // The registry is built once. Later changes to the lists are not seen until Reload
            // runs.
            if (this.registry == null)
                this.InitializeRegistry();

            var sprites = new List<Sprite>();
            foreach (var ch in text)
            {
                // Characters with no entry are skipped. With only digits registered, "12a" yields
                // two sprites.
                if (!this.registry.ContainsKey(ch))
                    continue;

                sprites.Add(this.registry[ch]);
            }

            return sprites;
        }

        #region Private methods

        [ContextMenu("Reload")]
        private void InitializeRegistry()
        {
            this.registry = new Dictionary<char, Sprite>();

            for (int i = 0; i < this.characters.Count; i++)
            {
                var character = this.characters[i];
                // Only the first character of each entry counts. A later entry for the same
                // character overwrites an earlier one.
                var ch = character.ToCharArray()[0];
                this.registry[ch] = characterSprites[i];
            }
        }

        #endregion
    }
}
