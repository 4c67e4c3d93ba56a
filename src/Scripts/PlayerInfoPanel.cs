/*
 * Shows another player's profile in a panel. ShowPlayerInfoPanel hides the content, shows the
 * spinner and asks GameManager for the remote profile, with SetContent as the callback. SetContent
 * fills every field, hides the spinner and shows the content again. Cancelling and disabling both
 * hide the spinner and stop coroutines, so the spinner is never left up by a closed panel.
 */
using System.Collections;
using System.Globalization;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Scripts.Cards;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts
{
    public class PlayerInfoPanel : MonoBehaviour
    {
        /// <summary>
        /// Resolved when the component is created, so Services.Current must exist by then.
        /// </summary>
        private readonly GameManager gameManager = Services.Current.GameManager;
        private readonly GameModel gameModel = Services.Current.GameModel;
        
        [Header("Scene Bindings")] 
        public GameObject Content;
        public AvatarScript PlayerAvatar;
        public Text PlayerName;
        public Text PlayerLevel;
        public Text PlayerXp;
        public RectTransform Bar;
        public Text Trophies;

        public Image LeagueImage;

        public Text LeagueTitle;

        public Text LegendaryTrophies;
        public Text Joined;
        public Text Cards;

        public Text Wins;
        public Text PerfectWins;
        public Text HighestTrophies;
        public Text Rank;

        public Text PreviousSeasonRank;

        /// <summary>
        /// When true, cancelling destroys the panel instead of only hiding it.
        /// </summary>
        public bool DestroyOnCancel { get; set; }

        public void ShowPlayerInfoPanel(string playerId)
        {
            // hide content
            Content.SetActive(false);

            Services.Current.UnityServices.ShowSpinnerScreen(true);
            // Fetch player info
            gameManager.GetRemotePlayerInfo(playerId, SetContent);
        }

        /// <summary>
        /// Waits between 1 and 4.5 seconds (1 plus a random 0 to 3.5), then calls the callback.
        /// </summary>
        private IEnumerator FakeDelay(System.Action callback)
        {
            yield return new WaitForSeconds(1 + Random.Range(0.0f, 3.5f));
            callback();
            yield return null;
        }


        /// <summary>
        /// Needs an Animator on this object, because GetComponent is used here without a check.
        /// </summary>
        private void SetContent(PlayerProfile_Full playerProfileFull)
        {
            // Set Content
            GetComponent<Animator>().SetBool("ShowContent", true);
            PlayerAvatar.SetAvatar(playerProfileFull.Avatar);
            PlayerName.text = playerProfileFull.Name;
            PlayerLevel.text = playerProfileFull.Level.ToString();

            PlayerXp.text = playerProfileFull.Xp + "/" + playerProfileFull.XpLvlUp;
            // The bar's width is set through anchorMax.x as Xp / XpLvlUp, so 250 / 1000 fills a
            // quarter. Resetting anchoredPosition keeps the bar anchored at the left.
            Bar.anchorMax = new Vector2((float) playerProfileFull.Xp / (float) playerProfileFull.XpLvlUp, 1);
            Bar.anchoredPosition = new Vector2(0, 0);

            Trophies.text = playerProfileFull.Trophies.FormatAsLargeNumber();
            LeagueImage.sprite = gameModel.Leagues.Get(playerProfileFull.LeagueId).Data.Sprite;
            LeagueTitle.text = playerProfileFull.LeagueId.ToLocalizedString().Get();
            LegendaryTrophies.text = playerProfileFull.LegendaryTrophies.FormatAsLargeNumber();

            // The month name follows the current culture; GetMonthName throws unless JoinedMonth
            // is 1 to 13.
            Joined.text = DateTimeFormatInfo.CurrentInfo.GetMonthName(playerProfileFull.JoinedMonth) +
                          " " +
                          playerProfileFull.JoinedYear.ToString();

            Cards.text = playerProfileFull.CardsFound + "/" + playerProfileFull.CardsTotal;
            Wins.text = playerProfileFull.Wins.FormatAsLargeNumber();
            PerfectWins.text = playerProfileFull.PerfectWins.FormatAsLargeNumber();

            HighestTrophies.text = playerProfileFull.MaxTrophies.FormatAsLargeNumber();
            Rank.text = playerProfileFull.Rank.FormatAsLargeNumber();
            PreviousSeasonRank.text = playerProfileFull.PreviousSeasonRank.FormatAsLargeNumber();

            Services.Current.UnityServices.HideSpinnerScreen();
            // Show content
            Content.SetActive(true);
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so SetActive(false) still runs below and
        /// triggers OnDisable in both branches.
        /// </summary>
        public void OnCancelPressed()
        {
            if (DestroyOnCancel)
            {
                Services.Current.UnityServices.HideSpinnerScreen();
                StopAllCoroutines();
                Destroy(gameObject);
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Covers a panel closed before the profile arrives, which would otherwise leave the
        /// spinner shown by ShowPlayerInfoPanel.
        /// </summary>
        private void OnDisable()
        {
            
            Services.Current.UnityServices.HideSpinnerScreen();
            
            StopAllCoroutines();
        }
    }
}
