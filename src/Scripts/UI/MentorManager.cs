using System.Collections.Generic;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    public class MentorManager : MonoBehaviour
    {
        public GameObject DebugMentor;

        public MentorItem MentorItemPrefab;
        public Transform ContentTransform;

        public Text TitleText;

        private IList<Mentor> mentors;
        private Mentor selectedMentor;
        private MentorId selectedMentorId;

        private readonly GameModel gameModel = Services.Current.GameModel;
        private readonly GameManager gameManager = Services.Current.GameManager;
        private readonly UnityServices unityServices = Services.Current.UnityServices;
        private readonly SoundManager soundManager = Services.Current.SoundManager;
        private readonly GameSounds gameSounds = Services.Current.GameModel.GameSounds;

        private IList<MentorItem> mentorItems = new List<MentorItem>();

        void Awake()
        {
            selectedMentorId = Services.Current.GameModel.MentorsCollection.CurrentMentor;
            mentors = Services.Current.GameModel.MentorsCollection.Mentors;
            
            Destroy(DebugMentor);

            TitleText.text = LocalizedString.MENTORS.Get();

            RefreshMentorData();
            
            Services.Current.IngameNotificationManager.UnsetBadge(IngameNotificationLocation.Mentors);
        }
        
        public void OnTap(Mentor mentor)
        {
            if (mentor.State == Mentor_State.Owned)
            {
                ChangeMentor(mentor, null);
                soundManager.PlaySFX(gameSounds.MentorSelect);
            }
            else
            {
                unityServices.ShowMessagePopup(
                    LocalizedString.DO_YOU_WANT_TO_BUY.Get(),
                    gameModel.MentorsData.Get(mentor.Id).Name,
                    mentor.Price.FormattedPrice,
                    mentor.Price.Gems > 0,
                    () => ChangeMentor(mentor, () => {
                        Services.Current.AnalyticsManager.LogEvent("Mentor_" + (int)mentor.Id, "Purchase");
                    }),
                    () => { }
                );
            }
        }
        
        private void ChangeMentor(Mentor mentor, System.Action success)
        {
            gameManager.ChangeMentor(mentor, mentorChange =>
            {
                selectedMentorId = mentorChange.Mentor.Id;
                RefreshMentorData();
                
                Services.Current.AnalyticsManager.LogEvent("Mentor_" + (int)selectedMentorId, "Select");
                
                success?.Invoke();
            }, () => {
                unityServices.ShowGetMorePopup(LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_GEMS.Get(), LocalizedString.GET_MORE.Get(), true, () => { }, () => { });
            }, reason => {
                #if UNITY_EDITOR
                unityServices.ShowMessagePopup(LocalizedString.CHANGING_MENTOR.Get(), reason);
                #endif
            });
        }

        void RefreshMentorData()
        {
            if (mentorItems.Count != mentors.Count)
            {
                foreach (var mentorItem in mentorItems)
                {
                    Destroy(mentorItem.gameObject);
                }
                mentorItems.Clear();

                foreach (var mentor in mentors)
                {
                    var mentorItem = Instantiate(MentorItemPrefab, ContentTransform, false);
                    mentorItems.Add(mentorItem);
                }
            }
            
            for (var i = 0; i < mentors.Count; i++)
            {
                var mentor = mentors[i];
                mentorItems[i].UpdateData(mentors[i], mentor.Id == selectedMentorId);
            }
        }
    }
}
