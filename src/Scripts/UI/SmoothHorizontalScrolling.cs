/*
 * Pages horizontally through menus of equal width, one for each child. A menu at index i sits at
 * offset -i × MenuWidth. Dragging moves the rect after a dead zone. When the drag ends, a fast
 * flick moves one menu, while a slow drag snaps to the nearest one. The chosen index goes to
 * AimRulesPage.OnMenuSwitch, and the MenuSwitch event, subscribed while enabled, starts an eased
 * move there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

namespace Scripts.UI
{
	public class SmoothHorizontalScrolling : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
	{ 
		private RectTransform rectTransform;
		/// <summary>
		/// Counted once in Awake; children added later are not counted.
		/// </summary>
		private int menusCount;

		private float onSwipeStartMenusOffset;
		private float swipingTime;
		private Vector2 onSwipeStartPosition = new Vector2();
		private Vector2 onSwipeEndPosition = new Vector2();
		private Coroutine lerpToPositionRoutine;

		public float MenuWidth = 1440;
		public float DragSpeedMultiplier = 1f;
		public float SwipeSpeedMultiplier = 0.04f;
		public float SwipeStartTreshold = 25f;
		/// <summary>
		/// Compared with the distance divided by (seconds × 10) in OnEndDrag.
		/// </summary>
		private float flickTreshold = 100f;

		void Awake() 
		{
			menusCount = transform.childCount;

			swipingTime = 0f;
			rectTransform = GetComponent<RectTransform>();

			MoveToMenuInstantly(AimRulesPage.DefaultMenuIndex);
		}

		void OnEnable() 
		{
			AimRulesPage.MenuSwitch += OnMenuSwitch;
		}

		void OnDisable() 
		{
			AimRulesPage.MenuSwitch -= OnMenuSwitch;
		}

		public void OnBeginDrag(PointerEventData eventData) 
		{
			if (lerpToPositionRoutine != null)
				StopCoroutine(lerpToPositionRoutine);

			swipingTime = Time.time;
			onSwipeStartPosition = eventData.position;
			onSwipeStartMenusOffset = rectTransform.offsetMin.x;
		}

		public void OnEndDrag(PointerEventData eventData) 
		{
			swipingTime = Time.time - swipingTime;
			onSwipeEndPosition = eventData.position;

			float currentMenusPos = rectTransform.offsetMin.x * -1;
			int targetMenu;

			// A flick is detected from speed. For example, x going from 800 to 500 in 0.2 s gives
			// 300 / 2 = 150, which is over 100, so it counts as a flick; moving left selects the
			// next menu.
			if (Mathf.Abs(
				Mathf.Abs(onSwipeEndPosition.x) - Mathf.Abs(onSwipeStartPosition.x)) 
				/ (swipingTime * 10f) > flickTreshold) 
			{ 
				if (onSwipeStartPosition.x > onSwipeEndPosition.x) 
				{
					targetMenu = (int) Mathf.Clamp(AimRulesPage.CurrentMenuIndex + 1, 0f, menusCount - 1);
				} else 
				{
					targetMenu = (int) Mathf.Clamp(AimRulesPage.CurrentMenuIndex - 1, 0f, menusCount - 1);
				}
			} else 
			{
				// A slow drag snaps to the nearest menu: offset -2000 becomes 2000 / 1440 ≈ 1.39,
				// which rounds to menu 1.
				targetMenu = (int) Mathf.Clamp(Mathf.RoundToInt(currentMenusPos / MenuWidth), 0f, menusCount - 1);
			}

			AimRulesPage.OnMenuSwitch(targetMenu);
		}

		public void OnDrag(PointerEventData eventData) 
		{
			float dragDistance = onSwipeStartPosition.x - eventData.position.x;

			// The threshold is taken off the drag: a 100 px drag with threshold 25 and multiplier
			// 1 moves the rect 75 from where it started.
			if (Mathf.Abs(dragDistance) > SwipeStartTreshold) {
				rectTransform.offsetMin =
					new Vector2	(
						-(dragDistance > 0
							? dragDistance - SwipeStartTreshold
							: dragDistance + SwipeStartTreshold
						) * DragSpeedMultiplier
						+ onSwipeStartMenusOffset, 
						rectTransform.offsetMin.y
					);

				// offsetMax moves by the same amount so the rect keeps its width.
				rectTransform.offsetMax = 
					new Vector2	(
						-(dragDistance > 0
							? dragDistance - SwipeStartTreshold
							: dragDistance + SwipeStartTreshold
						) * DragSpeedMultiplier 
						+ onSwipeStartMenusOffset,
						rectTransform.offsetMax.y
					);

			}
		}

		void OnMenuSwitch(int prevMenuIndex, int nextMenuIndex) 
		{
			if (lerpToPositionRoutine != null)
				StopCoroutine(lerpToPositionRoutine);

			float targetPosition = nextMenuIndex * MenuWidth;

			lerpToPositionRoutine = StartCoroutine(LerpToPosition(targetPosition));
		}

		public void MoveToMenuInstantly(int menuIndex) 
		{
			if (lerpToPositionRoutine != null)
				StopCoroutine(lerpToPositionRoutine);

			float targetPosition = menuIndex * MenuWidth;

			rectTransform.offsetMin =
				new Vector2(-targetPosition, rectTransform.offsetMin.y);

			rectTransform.offsetMax =
				new Vector2(-targetPosition, rectTransform.offsetMax.y);
		}

		IEnumerator LerpToPosition(float targetPosX) 
		{
			// Each frame moves by a factor of SwipeSpeedMultiplier + 3 × deltaTime (about 0.09 at
			// 60 fps) until within 2 units, then snaps exactly to the target.
			while (Mathf.Abs(
				Mathf.Abs(rectTransform.offsetMin.x) - Mathf.Abs(targetPosX)) > 2f) 
			{
				float newX = Mathf.Lerp
					(rectTransform.offsetMin.x, -targetPosX, SwipeSpeedMultiplier + Time.deltaTime * 3f);

				rectTransform.offsetMin = 
					new Vector2(newX, rectTransform.offsetMin.y);

				rectTransform.offsetMax =
					new Vector2(newX, rectTransform.offsetMax.y);

				yield return new WaitForEndOfFrame();
			}

			rectTransform.offsetMin =
				new Vector2(-targetPosX, rectTransform.offsetMin.y);
			rectTransform.offsetMax =
				new Vector2(-targetPosX, rectTransform.offsetMax.y);

			yield return null;
		}
	}
}
