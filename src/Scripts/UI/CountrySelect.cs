/*
 * Country picker. The first ShowCountriesPopup shows a spinner and loads the player profile to
 * choose a preselection: the saved country, else the detected one, else none. It then fetches the
 * list, builds one row per country, marks the preselected row and scrolls to it. Clicking a row
 * moves the highlight child to that row. Choose sends the selection to the server, calls the
 * stored callback on success and closes the picker either way.
 */
using System;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scripts.UI
{
	public class CountrySelect : MonoBehaviour
	{
		public GameObject CountryRow;
		public GameObject CountryRowSelected;

		public Transform CountriesContent;
		public ScrollRect CountriesScrollRect;

		private PlayerProfile_Full playerProfileFull;
		private Country selectedCountry;
		private GameObject selectedCountryRow;
		private Action<Country> countryChosenCallback;

		public void ShowCountriesPopup(System.Action<Country> callback = null)
		{
			// Rows are built only once; a later call finds them present and does nothing, so its
			// callback is not stored.
			if (CountriesContent.childCount < 1)
			{
				Services.Current.UnityServices.ShowSpinnerScreen(true, false, false);
				countryChosenCallback = callback;
				Services.Current.GameManager.GetLocalPlayerInfo(playerProfileFull =>
				{
					// A country counts only if the profile, the country and a non-empty code are
					// all present.
					bool hasCountry = playerProfileFull != null && playerProfileFull.Country != null && !string.IsNullOrEmpty(playerProfileFull.Country.Code);
					if (hasCountry)
					{
						selectedCountry = playerProfileFull.Country;
						CreateCountryRows();
						
					}
					else
					{
						// With no saved country, the detected one becomes the first selection; if
						// detection fails, the rows are built with none selected.
						Services.Current.GameManager.DetectCountry(detectedCountry =>
							{
								selectedCountry = detectedCountry;
								CreateCountryRows();
							},
							(errorMsg) => { Debug.LogError(errorMsg); CreateCountryRows(); });
					}
				});
			}
		}

		private void CreateCountryRows()
		{
			Services.Current.GameManager.GetCountries(countries =>
				{
					for (var i = 0; i < countries.Countries.Length; i++)
					{
						GameObject countryRow = Instantiate(CountryRow, CountriesContent);
						countryRow.transform.GetChild(0).GetComponent<Text>().text = countries.Countries[i].Name;
						// Per-iteration copy of i for the click lambda; the for variable is shared
						// across iterations, so capturing it would give every listener the final
						// value.
						var localReference = i;
						// Codes are compared, so selectedCountry need not be the list's own
						// instance; the initial mark uses selectedCountry itself.
						if (selectedCountry != null && countries.Countries[i].Code.Equals(selectedCountry.Code))
						{
							OnCountryClicked(selectedCountry, countryRow);
						}

						countryRow.GetComponent<Button>().onClick.AddListener(() =>
						{
							OnCountryClicked(countries.Countries[localReference], countryRow);
						});
						
						Services.Current.UnityServices.HideSpinnerScreen();
					}

					//Scroll to the selected country
					if (selectedCountryRow != null)
					{
						Canvas.ForceUpdateCanvases();
						// ForceUpdateCanvases makes the layout positions current before they are
						// read. Example: a row at y = -480 in content 2000 high gives 1 + (-480 -
						// 80) / 2000 = 0.72, where 1 is the top.
						CountriesScrollRect.verticalNormalizedPosition = 1 + (selectedCountryRow.GetComponent<RectTransform>().anchoredPosition.y - 80) /
						                                                 CountriesContent.GetComponent<RectTransform>().rect.height;
					}
				},
				(errorMsg) =>
				{
					Debug.LogError(errorMsg);
					Services.Current.UnityServices.HideSpinnerScreen();
				});
		}

		private void OnCountryClicked(Country country, GameObject countryRow)
		{
			selectedCountry = country;
			CreateSelectedVisuals(countryRow.transform);
		}

		private void CreateSelectedVisuals(Transform parentCountryRow)
		{
			// Destroys selection visuals of the previous row
			if (selectedCountryRow != null)
			{
				// The highlight is found by its clone name, which Unity builds as the prefab name
				// plus "(Clone)", so renaming the CountryRowSelected prefab breaks this lookup.
				Destroy(selectedCountryRow.transform.Find("Country Selected(Clone)").gameObject);
			}

			// Instantiates the new selection visuals
			var selectedCountryRowVisuals = Instantiate(CountryRowSelected, parentCountryRow);
			// Sibling index 0 draws the highlight behind the row's other children.
			selectedCountryRowVisuals.transform.SetSiblingIndex(0);
			selectedCountryRow = parentCountryRow.gameObject;
		}

		public void OnChooseButtonPressed()
		{
			if (selectedCountry != null)
			{
				// Choose with no selection does nothing; on error the callback is skipped, but the
				// picker still closes.
				Services.Current.GameManager.ChangeCountry(selectedCountry, () =>
				{
					if (countryChosenCallback != null)
					{
						countryChosenCallback(selectedCountry);
					}

					gameObject.SetActive(false);
				}, (errorMessage) =>
				{
					Debug.LogError(errorMessage);
					gameObject.SetActive(false);
				});
			}
		}
	}
}
