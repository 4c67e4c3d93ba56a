/*
 * A home button with a countdown for a special offer. A tap sets ScenesFlag to "ShowShopOffer" and
 * asks for the Shop scene, whose manager reads that flag to scroll to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;

namespace Scripts.UI
{
	public class SpecialOfferButton : MonoBehaviour 
	{		
		public RealTimeCountdown Timer;
		public Text TimerText;
		public Text OfferText;
		public AspectManager SceneAspectManager;
		private string OfferId;
		private OfferSpec offer;
		public void AdjustTextToRatio() {
			// Only for aspect ratios above 0.7: both texts get a right inset of 20 and a height of
			// 70.
			if (SceneAspectManager.Ratio > 0.7f) {
				OfferText.GetComponent <RectTransform> ().offsetMax = new Vector2 (-20, 0);
				OfferText.GetComponent <RectTransform> ().sizeDelta = new Vector2 (0, 70);
				TimerText.GetComponent <RectTransform> ().offsetMax = new Vector2 (-20, 0);
				TimerText.GetComponent <RectTransform> ().sizeDelta = new Vector2 (0, 70);
			}
		}
		public void UpdateData(long expires) 
		{
			Timer.SetSpecialCharactersSize (28);
			Timer.IsRunning = true;
			Timer.SetTimer (expires);
		}
		public void OnTap() {
			Game.Services.SceneManager.ScenesFlag = "ShowShopOffer";
			FindObjectOfType<MultiSceneManager>().RequestSwitch(Game.Services.Scene.Shop);
		}
	}
}
