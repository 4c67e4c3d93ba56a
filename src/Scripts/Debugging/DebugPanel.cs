/*
 * Turns the panel into a hidden 3x3 keypad of transparent buttons for the digits 1 to 9. Typing
 * EntryCode within TimeAvailable seconds of Start switches scenes through the scene manager
 * service.
 */
using Game.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scripts.Debugging
{
    public class DebugPanel : MonoBehaviour
    {
        public string EntryCode;
        public float TimeAvailable = 7;

        private const int COLS = 3;
        private const string CHARACTERS = "123456789";
        private string actual = string.Empty;
        private float startTime;

        private void Start()
        {
            var grid = this.gameObject.AddComponent<VerticalLayoutGroup>();
            grid.childControlWidth = true;
            grid.childControlHeight = true;
            grid.childForceExpandWidth = true;
            grid.childForceExpandHeight = true;
            grid.childAlignment = TextAnchor.MiddleCenter;
            grid.spacing = 0;

            HorizontalLayoutGroup horizontalLayoutGroup = null;

            var i = 0;

            // A new row starts every COLS characters, at indices 0, 3 and 6, and each cell is
            // parented to the most recent row.
            foreach (var c in CHARACTERS)
            {
                if (i % COLS == 0)
                {
                    var row = new GameObject("Row");
                    row.transform.SetParent(grid.transform, false);
                    horizontalLayoutGroup = row.AddComponent<HorizontalLayoutGroup>();
                    horizontalLayoutGroup.childControlWidth = true;
                    horizontalLayoutGroup.childControlHeight = true;
                    horizontalLayoutGroup.childForceExpandWidth = true;
                    horizontalLayoutGroup.childForceExpandHeight = true;
                    horizontalLayoutGroup.childAlignment = TextAnchor.MiddleCenter;
                    horizontalLayoutGroup.spacing = 0;
                }

                var cell = new GameObject("Cell " + c);
                cell.transform.SetParent(horizontalLayoutGroup.transform, false);
                var image = cell.AddComponent<Image>();
                // With alpha 0 the cell is invisible, but the Image still serves as the button's
                // target graphic.
                image.color = new Color(1, 1, 1, 0);

                var button = cell.AddComponent<Button>();
                button.image = image;
                button.onClick.AddListener(CreateButtonHandler(c));

                i++;
            }

            startTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Each handler appends its character, then compares the whole input so far with EntryCode.
        /// actual only grows, so once it stops being a prefix of EntryCode no later press can
        /// match. Example: with TimeAvailable 7 and Start at 2.0 s, the final correct press must
        /// come before 9.0 s.
        /// </summary>
        private UnityAction CreateButtonHandler(char c)
        {
            return () =>
            {
                this.actual += c;

                if (this.actual != this.EntryCode ||
                    Time.realtimeSinceStartup >= this.startTime + this.TimeAvailable)
                    return;

                Services.Current.SceneManager.ChangeScene(Scene.Debug, Scene.Home);
            };
        }
    }
}
