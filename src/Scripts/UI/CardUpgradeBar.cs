/*
 * Shows a card's upgrade progress on the ProgressBarScript on the same object, and swaps in a
 * separate maxed-level badge once the card can no longer level. SetCard or SetValues store the
 * level, amount and required amount. InitState pushes them to the bar either at once or on the
 * next OnEnable if the object is hidden. When the amount reaches the required amount, the arrow
 * icon appears and plays a looping DOTween sequence. The arrowAnimation field holds that sequence,
 * so it starts only once and is killed on re-initialisation. TweenValue and TweenValuePackOpening
 * animate the bar and start the arrow when their tween completes.
 */
using System;
using Commons.Unity.UI;
using DG.Tweening;
using Game.Model.Client;
using Game.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	[RequireComponent(typeof(ProgressBarScript))]
	public class CardUpgradeBar : MonoBehaviour
	{
		[Header("Prefab Bindings")]
		public Image ArrowIcon;
		public GameObject UpgradeBarMaxed;
		public Ease jumpEase = Ease.InOutCubic;
		public float jumpPower = 5;

		private ProgressBarScript progressBar;
		/// <summary>
		/// Anchored position captured on enable; the jump tween lands here, so the arrow returns to
		/// its rest spot on every loop.
		/// </summary>
		private Vector2 arrowPos;
		private Sequence arrowAnimation;

		/// <summary>
		/// Clone of UpgradeBarMaxed placed under this object's parent; it is created on the first
		/// maxed card and reused afterwards.
		/// </summary>
		private GameObject upgradeBarMaxed;

		private int level;
		private int nextLevelAmount;
		private int amount;

		private void OnEnable()
		{
			if (ArrowIcon!=null)
			{
				arrowPos = ArrowIcon.rectTransform.anchoredPosition;
			}

			progressBar = this.GetComponent<ProgressBarScript>();
			// Applies whatever SetValues stored while the object was inactive.
			InitState(level, amount, nextLevelAmount);
		}

		public void SetCard(Card card)
		{
			// Unowned cards hide the bar. Maxed cards hide it too and show the badge instead,
			// which as a sibling stays visible after this object is deactivated.
			bool visible = card.State == CardState.Owned;
			gameObject.SetActive(visible);

			if (visible)
			{
				if (!card.Progress.Max)
				{
					SetValues(card.Progress.Level, card.Progress.Count, card.Progress.Required);
					if (upgradeBarMaxed != null) 
					{
						upgradeBarMaxed.SetActive(false);
					}
				}
				else
				{
					gameObject.SetActive(false);
					if (upgradeBarMaxed == null)
					{
						upgradeBarMaxed = Instantiate(UpgradeBarMaxed, transform.parent);
						upgradeBarMaxed.transform.Find("Hex/Text").GetComponent<Text>().text = card.Progress.Level.ToString();
					}
					else
					{
						upgradeBarMaxed.SetActive(true);
						upgradeBarMaxed.transform.Find("Hex/Text").GetComponent<Text>().text = card.Progress.Level.ToString();
					}
				}
			}
		}

		public void SetValues(int level, int amount, int nextLevelAmount)
		{
			// Values are stored before the visibility check so OnEnable can apply them later; a
			// level of 0 is stored but only drawn on the next OnEnable.
			this.level = level;
			this.amount = amount;
			this.nextLevelAmount = nextLevelAmount;
			
			//Only init state if the object is actually visible
			//Otherwise it will be initialized on OnEnable
			if (level > 0 && enabled && gameObject.activeSelf) 
			{
				InitState(level, amount, nextLevelAmount);
			}
		}

		public void TweenValue(int amount)
		{
			Tweener tween = progressBar.TweenValue(amount);
			// The completion hook is added only when the tween reaches the threshold and no arrow
			// loop is running; the overlay then moves to the new amount once the bar arrives.
			if (amount >= nextLevelAmount && arrowAnimation == null)
			{
				tween.OnComplete(() =>
				{
					progressBar.SetOverlayValue(amount);
					StartArrowAnimation();
				});
			}
		}

		public void TweenValuePackOpening(int amount)
		{
			// The threshold is checked on completion whether or not a loop already runs;
			// StartArrowAnimation itself refuses a second start.
			progressBar.TweenValuePackOpening(amount, () =>
			{
				if (amount >= nextLevelAmount)
				{
					StartArrowAnimation();
				}
			});
		}
		
		private void InitState(int level, int amount, int nextLevelAmount)
		{
			if (ArrowIcon != null)
			{
				ArrowIcon.enabled = false;
				if (arrowAnimation != null)
				{
					// Kill(true) completes the sequence before killing it, so the icon ends on its
					// final color and scale rather than mid-tween.
					arrowAnimation.Kill(true);
					arrowAnimation = null;
				}
			}

			// The range starts 10% below zero so the fill is not empty at amount 0: with
			// nextLevelAmount 50, startAmount is -5 and the range is -5..50; the cast truncates
			// toward zero, so 15 gives -1.
			int startAmount = (int) (-0.1 * nextLevelAmount);
			progressBar.SetLevel(level);
			progressBar.SetRange(startAmount, nextLevelAmount, amount, (start, value, end) => value + "/" + end);
			// The overlay follows the amount only when the card can upgrade; otherwise it sits at
			// the range start.
			progressBar.SetOverlayValue(amount >= nextLevelAmount ? amount : startAmount);
			
			if (amount >= nextLevelAmount && ArrowIcon!=null)
			{
				StartArrowAnimation();
			}
		}

		private void StartArrowAnimation()
		{
			// Enabled before the guard so a hidden icon whose loop is still running becomes
			// visible again.
			ArrowIcon.enabled = true;
			//Make sure not to start it twice
			if (arrowAnimation != null)
			{
				return;
			}
			
			Color plainGreen = new Color(0.5f, 1f, 0.956862f);
			Color white = new Color(1f, 1, 1);
			Sequence arrowColorLoop = DOTween.Sequence()
				.Append(ArrowIcon.DOColor(plainGreen, 0.3f))
				.Append(ArrowIcon.DOColor(white, 0.1f));

			Sequence upAndDown = DOTween.Sequence()
				.Append(ArrowIcon.rectTransform.DOJumpAnchorPos(new Vector3(arrowPos.x, arrowPos.y), jumpPower, 1, 0.3f)
					.SetEase(jumpEase));
			
			// Scale X loop
			Sequence scaleXLoop = DOTween.Sequence()
				.Append(ArrowIcon.rectTransform.DOScaleX(0.9f, 0.2f))
				.Append(ArrowIcon.rectTransform.DOScaleX(1, 0.4f).SetEase(Ease.OutElastic));
			
			// Scale Y loop
			Sequence scaleYLoop = DOTween.Sequence()
				.Append(ArrowIcon.rectTransform.DOScaleY(0.9f, 0.2f).SetEase(Ease.OutQuad))
				.Append(ArrowIcon.rectTransform.DOScaleY(1.2f, 0.2f))
				.Append(ArrowIcon.rectTransform.DOScaleY(1, 0.4f).SetEase(Ease.OutElastic));
			
			// The parts overlap: Y scale starts at 0 s, the jump at 0.1 s, color and X scale at
			// 0.2 s. A 1.5 s pause follows, and SetLoops(-1) repeats the whole sequence until it
			// is killed.
			arrowAnimation = DOTween.Sequence()
				.Insert(0, scaleYLoop)
				.Insert(0.2f, arrowColorLoop)
				.Insert(0.1f, upAndDown)
				.Insert(0.2f, scaleXLoop)
				.Insert(0.2f, scaleXLoop)
				.AppendInterval(1.5f)
				.SetLoops(-1);
		}
	}

}
