using System;
using DG.Tweening;
using Game.Model.Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Commons.Unity.UI
{
    /// <summary>
    /// A bar filled by a value within a range, with a label made by the range's formatter, a level
    /// badge, and an overlay fill that marks another value (e.g. the one before a gain). Values
    /// outside the range fill the bar empty or full.
    /// </summary>
    public class ProgressBarScript : MonoBehaviour
    {
        [Header("Prefab Bindings")]
        public Image Bar;
        public Image Overlay;
        public Text ValueText;
        public Text LevelText;

        [Header("Animation")]
        public float TweenDuration = 0.5f;
        public float PackOpeningTweenDuration = 1f;
        public Ease TweenEase = Ease.OutCubic;

        private int start;
        private int end;
        private int value;
        private Func<int, int, int, string> label;
        private Tween valueTween;

        /// <summary>
        /// label gets (start, value, end), e.g. "1,500/2,000".
        /// </summary>
        public void SetRange(int start, int end, int value, Func<int, int, int, string> label)
        {
            valueTween?.Kill();
            this.start = start;
            this.end = end;
            this.label = label;
            SetValue(value);
        }

        public void SetLevel(int level)
        {
            LevelText.text = level.ToString();
        }

        public void SetOverlayValue(int overlayValue)
        {
            Overlay.fillAmount = Fraction(overlayValue);
        }

        /// <summary>
        /// Labels the bar with a value and end of its own, the bar keeping its fill (e.g. a total
        /// shown on a bar that covers one level).
        /// </summary>
        public void SetTextValue(int shownValue, int shownEnd)
        {
            ValueText.text = label(start, shownValue, shownEnd);
        }

        public Tweener TweenValue(int target)
        {
            return TweenValue(target, TweenDuration);
        }

        public void TweenValuePackOpening(int target, Action onComplete)
        {
            TweenValue(target, PackOpeningTweenDuration).OnComplete(() => onComplete?.Invoke());
        }

        /// <summary>
        /// The badge grows, shows the new level and shrinks back.
        /// </summary>
        public Tween TweenLevel(int level)
        {
            var badge = LevelText.transform;
            return DOTween.Sequence()
                .Append(badge.DOScale(1.3f, TweenDuration / 2))
                .AppendCallback(() => SetLevel(level))
                .Append(badge.DOScale(1f, TweenDuration / 2));
        }

        /// <summary>
        /// Tweens from the bar's value to the achievement's current progress across its level
        /// thresholds: at each threshold passed the bar wraps to the next level's range and
        /// onLevelUp gets the new level.
        /// </summary>
        public void TweenValueWithWrapping(AchievementProgress achievement, Action onComplete, Action<int> onLevelUp)
        {
            var levels = achievement.ProgressLevels;
            var level = value.GetLevel(levels);
            if (level < levels.Length && achievement.CurrentProgress >= levels[level])
            {
                TweenValue(levels[level]).OnComplete(() =>
                {
                    var next = level + 1;
                    SetRange(levels[level], next < levels.Length ? levels[next] : levels[level], levels[level], label);
                    onLevelUp?.Invoke(next);
                    TweenValueWithWrapping(achievement, onComplete, onLevelUp);
                });
            }
            else
            {
                TweenValue(achievement.CurrentProgress).OnComplete(() => onComplete?.Invoke());
            }
        }

        private Tweener TweenValue(int target, float duration)
        {
            valueTween?.Kill();
            var tween = DOTween.To(() => value, SetValue, target, duration).SetEase(TweenEase);
            valueTween = tween;
            return tween;
        }

        private void SetValue(int newValue)
        {
            value = newValue;
            Bar.fillAmount = Fraction(newValue);
            ValueText.text = label(start, newValue, end);
        }

        private float Fraction(int of)
        {
            return end > start ? Mathf.Clamp01((float)(of - start) / (end - start)) : 1f;
        }
    }
}
