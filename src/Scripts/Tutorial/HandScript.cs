/*
 * Shows a tutorial pointer hand: PointAt moves its layout under a target, and while the object is
 * enabled the hand pokes toward that spot in a repeating tween.
 */
using DG.Tweening;
using UnityEngine;

namespace Scripts.Tutorial
{
    public class HandScript : MonoBehaviour
    {
        public RectTransform Layout;
        public RectTransform Hand;
        public bool AnimateMovement;

        public bool Visible
        {
            get => Layout.gameObject.activeInHierarchy;
            set => Layout.gameObject.SetActive(value);
        }

        public float PointingDelay = 1;
        public float PointingDistance = 30;
        public float PointingLoopTime = 0.6f;
        public Ease PointingEase = Ease.InOutSine;

        public void PointAt(Transform target)
        {
            // Already under this target, so nothing is reparented or restarted.
            if (target == Layout.parent)
            {
                return;
            }

            if (AnimateMovement)
            {
                Layout.DOKill();
                // Reparenting keeps the world position, so the tween then slides the hand from
                // where it was to the target's anchor over 1 s; DOKill first stops a move still in
                // progress.
                Layout.SetParent(target);
                Layout.DOAnchorPos(new Vector2(0, 0), 1).SetEase(Ease.OutSine);
            }
            else
            {
                Layout.SetParent(target, false);
            }
        }

        private void OnEnable()
        {
            StartHandAnimation();
        }

        private void OnDisable()
        {
            StopHandAnimation();
        }

        private Sequence sequence;

        private void StartHandAnimation()
        {
            Hand.anchoredPosition = new Vector2(PointingDistance, 0);
            // Starting PointingDistance to the side, the hand moves in and back out once (yoyo,
            // two loops), waits PointingDelay, then repeats forever.
            sequence = DOTween.Sequence()
                .Insert(0.1f, Hand.DOAnchorPosX(0, PointingLoopTime).SetEase(PointingEase).SetLoops(2, LoopType.Yoyo))
                .AppendInterval(PointingDelay)
                .SetLoops(-1, LoopType.Restart);
        }

        private void StopHandAnimation()
        {
            if (sequence != null)
            {
                sequence.Kill();
                sequence = null;
                // A zero-length tween snaps the hand back to its starting offset.
                Hand.DOAnchorPosX(PointingDistance, 0);
            }
        }
    }
}
