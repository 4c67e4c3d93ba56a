/*
 * Fills an unlock tile for one mentor with its sprite and name from the game model's mentor data
 * and the shared localized mentor title.
 */
using Game.Localization;
using Game.Model;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    public class MentorUnlock : MonoBehaviour
    {
        public Image IconImage;
        public Text TitleText;
        public Text NameText;

        private readonly GameModel gameModel = Services.Current.GameModel;

        public void SetMentor(MentorId mentorId)
        {
            var mentorData = gameModel.MentorsData.Get(mentorId);
            IconImage.sprite = mentorData.Sprite;
            NameText.text = mentorData.Name;
            TitleText.text = LocalizedString.MENTOR.Get();
        }
    }
}
