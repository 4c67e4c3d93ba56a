/*
 * Highlights the selected tab among the children of ButtonsContainer. Selected buttons get a white
 * tint and the rest a grey tint. While enabled, it follows AimRulesPage.MenuSwitch.
 */
namespace Scripts.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class AimRulesPaging : MonoBehaviour 
    {
        [Header("Public References")]
        public RectTransform ButtonsContainer;

        RectTransform[] buttons; 

        private float deselectedButtonWidth;
        private int selectedButtonIndex;

        private Color colorSelected = new Color(1, 1, 1, 1);
        private Color colorUnselected = new Color(0.5f, 0.5f, 0.5f, 1);

        void Awake()
        {
            this.selectedButtonIndex = AimRulesPage.DefaultMenuIndex;

            // Buttons are collected once from the container's children, in their order. Each child
            // needs a RectTransform and an Image.
            this.buttons =  new RectTransform[this.ButtonsContainer.transform.childCount];
            for (int i = 0; i < this.buttons.Length; i++)
            {
               this.buttons[i] = this.ButtonsContainer.transform.GetChild(i).GetComponent<RectTransform>();
            }

            // Starts with AimRulesPage's default index highlighted.
            this.SetSelectedButton(this.selectedButtonIndex);
        }

        void OnEnable()
        {
            // The subscription exists only while enabled, so switches made while disabled leave
            // the old highlight.
            AimRulesPage.MenuSwitch += OnMenuSwitch;
        }

        private void OnMenuSwitch(int prevButtonIndex, int nextButtonIndex)
        {
            // Only the two affected buttons are recoloured. This assumes prevButtonIndex is the
            // one currently highlighted.
            this.buttons[prevButtonIndex].GetComponent<Image>().color = this.colorUnselected;
            this.buttons[nextButtonIndex].GetComponent<Image>().color = this.colorSelected;
        }

        public void SetSelectedButton(int newSelectedButtonIndex)
        {
            for (int i = 0; i < this.buttons.Length; i++)
            {
                this.buttons[i].GetComponent<Image>().color = this.colorUnselected;
            }

            this.buttons[newSelectedButtonIndex].GetComponent<Image>().color = this.colorSelected;
        }

        void OnDisable()
        {
            AimRulesPage.MenuSwitch -= OnMenuSwitch;
        }
    }
}
