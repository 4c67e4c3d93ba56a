/*
 * A navigation button tied to one Scene: it looks active and cannot be clicked while that scene is
 * current, and a click switches to it through SceneManager.
 */
using Game.Localization;
using Game.Services;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public sealed class NavButton : MonoBehaviour
    {
        public LocalizedString ButtonText;
        public Color normalColor;
        public Color activeColor;
        public Graphic icon;
        public Text text;

        public Scene scene = Scene.None;

        public bool NavigationEnabled = true;

        private readonly SceneManager SceneManager = Services.Current.SceneManager;

        private Button button;

        void Start()
        {
            button = GetComponent<Button>();
            text.text = ButtonText.Get();
            // button must be fetched before UpdateState runs, because UpdateState writes to it.
            UpdateState(scene == SceneManager.CurrentScene);
        }

        [UsedImplicitly]
        public void OnClick()
        {
            // With Scene.None or NavigationEnabled false, a click does nothing.
            if (scene != Scene.None && NavigationEnabled)
            {
                // Marks itself active before the scene change, so it cannot be pressed again in
                // the meantime.
                UpdateState(true);
                SceneManager.ChangeScene(scene, Scene.Home, false);
            }
        }

        private void UpdateState(bool active)
        {
            if (active)
            {
                button.interactable = false;
                icon.color = activeColor;
                text.color = activeColor;
            }
            else
            {
                button.interactable = true;
                icon.color = normalColor;
                text.color = normalColor;
            }
        }
    }
}
