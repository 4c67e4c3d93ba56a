using System.Collections.Generic;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Leaderboards
{
	/// <summary>
	/// The picker of an archived season, in CountrySelect's pattern: a row per past season, a tap
	/// highlights one, Choose loads its board into the Leaderboards screen's archive.
	/// </summary>
	public class SeasonSelect : MonoBehaviour
	{
		public GameObject SeasonRow;
		public GameObject SeasonRowSelected;

		public Transform SeasonsContent;

		private HistoricLeaderboardDescriptor selectedSeason;
		private GameObject selectedVisuals;

		/// <summary>
		/// Rebuilds the rows on every call; the last chosen season stays highlighted, else the newest.
		/// </summary>
		public void CreateSeasonsList(IList<HistoricLeaderboardDescriptor> seasons)
		{
			foreach (Transform row in SeasonsContent)
			{
				Destroy(row.gameObject);
			}
			selectedVisuals = null;

			HistoricLeaderboardDescriptor shown = null;
			foreach (var season in seasons)
			{
				if (selectedSeason != null && season.Id == selectedSeason.Id)
				{
					shown = season;
				}
			}
			selectedSeason = shown ?? (seasons.Count > 0 ? seasons[0] : null);

			foreach (var season in seasons)
			{
				var row = Instantiate(SeasonRow, SeasonsContent);
				row.GetComponentInChildren<Text>().text = season.Name;
				var localReference = season;
				if (season == selectedSeason)
				{
					OnSeasonClicked(season, row);
				}
				row.GetComponent<Button>().onClick.AddListener(() => OnSeasonClicked(localReference, row));
			}
		}

		private void OnSeasonClicked(HistoricLeaderboardDescriptor season, GameObject row)
		{
			selectedSeason = season;
			if (selectedVisuals != null)
			{
				Destroy(selectedVisuals);
			}
			// Index 0 draws the highlight behind the row's text.
			selectedVisuals = Instantiate(SeasonRowSelected, row.transform);
			selectedVisuals.transform.SetSiblingIndex(0);
		}

		public void OnChooseButtonPressed()
		{
			if (selectedSeason == null)
			{
				return;
			}
			var season = selectedSeason;
			var unityServices = Services.Current.UnityServices;
			unityServices.ShowSpinnerScreen(true, false, false);
			Services.Current.GameManager.GetPreviousLeaderboards(season.Id, board =>
			{
				unityServices.HideSpinnerScreen();
				FindObjectOfType<LeaderboardsScript>().InitPreviousLeaderboards(board, season.Name);
				gameObject.SetActive(false);
			}, errorMessage =>
			{
				Debug.LogError(errorMessage);
				unityServices.HideSpinnerScreen();
				gameObject.SetActive(false);
			});
		}
	}
}
