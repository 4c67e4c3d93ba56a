/*
 * One side of the conflict popup: SetProfile writes the profile's name, trophies, coins, gems and
 * XP bar, and IsSelected swaps the background sprite.
 */
using Commons.Unity.UI;
using Game.Localization;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	public class ConflictPopupProfile : MonoBehaviour 
	{
		public Sprite NormalSprite;
		public Sprite SelectedSprite;
		public Image BackgroundImage;
		
		public Text TitleText;
		public Text NicknameText;
		public Text TrophiesText;
		public Text CoinsText;
		public Text GemsText;
		public ProgressBarScript XpBar;
		
		private bool isSelected;

		public bool IsSelected
		{
			get { return isSelected;}
			// The sprite is assigned on every set, even with an unchanged value, so the background
			// always matches the flag.
			set 
			{
				isSelected = value;
				BackgroundImage.sprite = isSelected ? SelectedSprite : NormalSprite;
			}
		}
		
		public void SetProfile(ProfileInConflict profile)
		{
			NicknameText.text = profile.Name;
			TrophiesText.text = profile.Trophies.FormatAsLargeNumber();
			CoinsText.text = profile.Currency.Coins.FormatAsLargeNumber();
			GemsText.text = profile.Currency.Gems.FormatAsLargeNumber();
			// The XP bar runs from 0 to the XP needed for the next level and uses the game model's
			// shared text formatter.
			XpBar.SetRange(0, profile.XpLvlUp, profile.Xp, Services.Current.GameModel.XpTextFormatter);
			XpBar.SetLevel(profile.Level);
		}
		
	}
}
