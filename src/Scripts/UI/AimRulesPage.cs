/*
 * Lays out a row of menu panels side by side and tracks which one is selected. Awake takes the
 * default index from the default menu's sibling position, then shifts each active panel
 * horizontally by MenuWidth times its array index. The static OnMenuSwitch raises MenuSwitch with
 * the old and new indices before storing the new one.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scripts.UI
{
    public class AimRulesPage : MonoBehaviour
    {
        public delegate void MenuSwitchEventHandler(int prevSelectedButtonIndex, int nextSelectedButtonIndex);

        public static int DefaultMenuIndex
        {
            get;
            private set;
        }

        public static int CurrentMenuIndex
        {
            get;
            set;
        }

        [Header("Scene Bindings")]
        public GameObject MenusContainer;
        public RectTransform[] Menus;
        public RectTransform DefaultMenu;

        public static event MenuSwitchEventHandler MenuSwitch;

        public float MenuWidth = 1440;

        protected List<RectTransform> activeMenus;

        private void Awake()
        {
            activeMenus = new List<RectTransform>();
            // The default index is a sibling position under the default menu's parent, not a
            // position in Menus; it is 0 when no default menu is set.
            DefaultMenuIndex = DefaultMenu != null ? DefaultMenu.transform.GetSiblingIndex() : 0;
            CurrentMenuIndex = DefaultMenuIndex;

            for (int i = 0; i < Menus.Length; ++i)
            {
                if (Menus[i].gameObject.activeSelf == true)
                {
                    activeMenus.Add(Menus[i]);

                    // Because i also counts inactive menus, with a width of 1440 the third entry
                    // sits at 2880 even when the second is hidden.
                    Menus[i].offsetMin = new Vector2(MenuWidth * i, Menus[i].offsetMin.y);
                    Menus[i].offsetMax = new Vector2(MenuWidth * i, Menus[i].offsetMax.y);
                }
            }
        }

        public static void OnMenuSwitch(int selectedMenuIndex = -1)
        {
            // -1 means the index is taken from the sibling position of the currently selected UI
            // object.
            if (selectedMenuIndex == -1)
            {
                selectedMenuIndex = EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex();
            }

            if (MenuSwitch != null)
            {
                MenuSwitch(CurrentMenuIndex, selectedMenuIndex);
            }

            // This is set after the event fires, so handlers can still read the previous value
            // from CurrentMenuIndex.
            CurrentMenuIndex = selectedMenuIndex;
        }

        public void OnCloseButtonPressed()
        {
            gameObject.SetActive(false);
        }
    }
}
