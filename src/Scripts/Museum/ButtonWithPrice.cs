/*
 * A price button's view. SetText and SetPrice fill its two labels, and SetState switches between
 * an active look and a dimmed, non-clickable look. TriggerPressedEffect plays a press animation.
 */
namespace Scripts.Museum
{
    using Game.Localization;
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonWithPrice : MonoBehaviour
    {
        #region Public Serializable Properties

        [Header("Prefab Bindings")]
        public Button Button;
        public Text ContentText;
        public Text PriceText;
        public Image Icon;
        public GameObject ShineEffect;

        #endregion

        public void SetText(string text)
        {
            this.ContentText.text = text;
        }

        public void SetPrice(int price)
        {
            // The number goes through the FormatAsLargeNumber extension from Game.Localization,
            // not plain ToString.
            this.PriceText.text = price.FormatAsLargeNumber();
        }

        /// <summary>
        /// Button must be assigned, because it is used without a check. The text, icon and shine
        /// references are optional and skipped when null.
        /// </summary>
        public void SetState(bool upgradePossible)
        {
            if (upgradePossible)
            {
                this.Button.interactable = upgradePossible;
                if (this.ContentText != null) this.ContentText.color = new Color(1f, 1f, 1f, 1f);
                if (this.PriceText != null) this.PriceText.color = new Color(1f, 1f, 1f, 1f);
                if (this.Icon != null) this.Icon.color = new Color(1f, 1f, 1f, 1f);
                if (this.ShineEffect != null) this.ShineEffect.SetActive(true);
            }
            else
            {
                this.Button.interactable = upgradePossible;
                // Both labels get the same fixed muted tint when the upgrade is unavailable.
                if (this.ContentText != null) this.ContentText.color = new Color(191f/255f,172f/255f,146f/255f, 1f);
                if (this.PriceText != null) this.PriceText.color = new Color(191f / 255f, 172f / 255f, 146f / 255f, 1f);
                // The icon keeps its colour but drops to alpha 160/255, about 0.63, so it looks
                // faded.
                if (this.Icon != null) this.Icon.color = new Color(1f, 1f, 1f, 160f/ 255f);
                if (this.ShineEffect != null) this.ShineEffect.SetActive(false);
            }
        }

        public void TriggerPressedEffect()
        {
            // This needs an Animator on the same GameObject with a "Pressed" trigger. The Animator
            // is looked up on every call.
            this.GetComponent<Animator>().SetTrigger("Pressed");
        }
    }
}
