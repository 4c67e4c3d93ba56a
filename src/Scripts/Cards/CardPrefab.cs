using DG.Tweening;
using Game.Localization;
using Game.Model.Client;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Cards
{
    /// <summary>
    /// A card's look, instantiated from Card.Prefab: its title and picture, a shade over a card not
    /// owned and a lock over a locked one. The upgrade effect is placed in UpgradeEffectContainer.
    /// </summary>
    public class CardPrefab : MonoBehaviour
    {
        public enum LookAndFeelMode
        {
            UseCardState,
            ShowOwned,
            ShowNotOwned,
            ShowLocked
        }

        [Header("Prefab Bindings")]
        public Text cardTitleText;
        public Image CardImage;
        public GameObject NotOwnedShade;
        public GameObject LockedShade;
        public GameObject UpgradeEffectContainer;
        public Button Button;
        public float TurnDuration = 0.3f;

        private Card card;

        /// <summary>
        /// Only an interactable card takes taps on its own button (e.g. the museum's big card).
        /// </summary>
        public void SetCard(Card card, bool interactable, LookAndFeelMode mode)
        {
            this.card = card;
            cardTitleText.text = card.Title.Get();
            CardImage.sprite = card.MainSprite;
            Button.interactable = interactable;
            UpdateLookAndFeel(mode);
        }

        /// <summary>
        /// With turnAnimation the card turns edge-on, changes its look and turns back.
        /// </summary>
        public void UpdateLookAndFeel(LookAndFeelMode mode, bool turnAnimation = false)
        {
            if (mode == LookAndFeelMode.UseCardState)
            {
                var state = card.State;
                mode = state == CardState.Owned ? LookAndFeelMode.ShowOwned
                    : state == CardState.Locked ? LookAndFeelMode.ShowLocked
                    : LookAndFeelMode.ShowNotOwned;
            }

            if (!turnAnimation)
            {
                Show(mode);
                return;
            }
            transform.DOScaleX(0f, TurnDuration / 2).OnComplete(() =>
            {
                Show(mode);
                transform.DOScaleX(1f, TurnDuration / 2);
            });
        }

        private void Show(LookAndFeelMode mode)
        {
            NotOwnedShade.SetActive(mode == LookAndFeelMode.ShowNotOwned);
            LockedShade.SetActive(mode == LookAndFeelMode.ShowLocked);
        }
    }
}
