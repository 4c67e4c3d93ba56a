using UnityEngine;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine.UI;

namespace Scripts.Leaderboards
{
	/// <summary>
	/// This component implements a scroll view that supports pinning an arbitrary RectTransform item
	/// to the top or bottom of the scrollbar when it would normally scroll off the screen.
	/// The code that determines when & where to pin & unpin items takes the inset of the scroll bar's viewport
	/// into account. 
	/// The expected hierarchy is:
	///    - LeaderboardsScrollView GameObject with LeaderboardsScrollView & ScrollRect components
	///       - Viewport GameObject with RectTransform (& Unity-supplied RectMask2D & Image components)
	///           - LeaderboardsContents GameObject with RectTransform & ContentSizeFitter & VerticalLayoutGloup components
	///             When the first (top) child is added, the Viewport is expected to be be pinned to the top of parent.
	///             When the last (bottom) child is added, the Viewport is expected to be be pinned to bottom of parent.
	///             - Row Wrapper GameObject with RectTransform & LayoutElement components
	///               The LayoutElement has a Flexible Height of 0 which ensures the row contents (below) are invisible
	///               to the Layout system.
	///               - Row contents GameObject with RectTransform
	/// </summary>
	[RequireComponent (typeof(ScrollRect))]
	public
	class LeaderboardsScrollView : MonoBehaviour
	{
		[Header ("Prefab Bindings")]
		public float FirstRowTopOffset = 10;

		public float PinnedInset = 0;
		public Transform LeaderboardsContents;
		public RectTransform RowWrapperPrefab;

		bool pinned;
		RectTransform pinnedRow;
		RectTransform pinnedRowWrapper;
		float pinTopOffset;
		float pinBottomOffset;
		float scrollContentHeight;
		float topRowOffset;
		bool updateNeeded;

		#pragma warning disable 0108
		/// <summary>
		/// Cached on first use so later calls skip GetComponent.
		/// </summary>
		ScrollRect scrollRect {
			get
			{
				if (_scrollRect == null)
				{
					_scrollRect = GetComponent<ScrollRect>();
				}
				return _scrollRect;
			}
		}

		public ScrollRect ScrollRect
		{
			get
			{
				return scrollRect;
			}
		}
		#pragma warning restore 0108

		ScrollRect _scrollRect;
		VerticalLayoutGroup contentVerticalLayout {
			get {
				if (_contentVerticalLayout == null) {
					_contentVerticalLayout = scrollRect.content.GetComponent<VerticalLayoutGroup> ();
				}
				return _contentVerticalLayout;
			}
		}

		VerticalLayoutGroup _contentVerticalLayout;
		/// <summary>
		/// y = 1 is the top of a vertical ScrollRect position, so a board starts as if scrolled to
		/// the top.
		/// </summary>
		Vector2 currentScrollDelta = new Vector2(0f, 1f);

		/// <summary>
		/// Catches up on a pin update that SetItems deferred while this view was inactive.
		/// </summary>
		public void OnRenderObject()
		{
			if (updateNeeded)
			{
				updateNeeded = false;
				UpdatePinnedRow(currentScrollDelta);
			}
		}

		public void ClearItems()
		{
			if (pinnedRow != null)
			{
				Destroy(pinnedRow.gameObject);
				pinnedRow = null;
			}
			pinnedRowWrapper = null;
			// Destroy takes effect at the end of the frame, so the old rows still count as
			// children until then.
			foreach (var child in LeaderboardsContents)
			{
				Destroy((child as Transform).gameObject);
			}
		}

		public void SetTopRowPinOffset(float offset)
		{
			topRowOffset = offset;
		}

		public void SetFirstRowTopOffset(float offset)
		{
			FirstRowTopOffset = offset;
		}

		public void SetItems(IList<RectTransform> items, int pinnedRowIndex)
		{
			ClearItems();
			scrollContentHeight = 0;
			// Distance from the content top to the pinned row: header offsets plus the height and
			// spacing of every row above it. For example, 10 + 40 plus two rows of 80 with spacing
			// 5 gives 220.
			pinTopOffset = FirstRowTopOffset + topRowOffset;
			pinned = false;

			var index = 0;
			foreach (var itemRow in items)
			{
				var rowWrapper = Instantiate (RowWrapperPrefab, LeaderboardsContents, false);
				// The wrapper keeps the row's height in the layout, so the list does not collapse
				// while the row itself is moved into the viewport.
				rowWrapper.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, itemRow.rect.height);
				itemRow.SetParent(rowWrapper, false);

				if (index < pinnedRowIndex)
				{
					pinTopOffset += itemRow.rect.height + contentVerticalLayout.spacing;
				}
				else if (index == pinnedRowIndex)
				{
					pinnedRow = itemRow;
					pinnedRowWrapper = rowWrapper;
				}
				index++;
			}

			// Rect sizes are only reliable while the view is active, so otherwise the update waits
			// for OnRenderObject.
			if (isActiveAndEnabled)
			{
				UpdatePinnedRow(currentScrollDelta);
			}
			else
			{
				updateNeeded = true;
			}
		}

		// This routine implements the logic for deciding when to pin the pinnedRow to the top or bottom
		// of the viewport.
		//
		//            |      |
		//            |______|___ pinTopOffset
		//            /      /
		//     scrollOffset  /
		//            /        pinnedRow
		//            |      |    
		//            |      | 
		//            |______|   
		//            |      |
		//            /      /
		//        scrollContentBottom
		//            |      |
		//            |      | 
		//            |______|  
		//          pinBottomOffset

		void UpdatePinnedRow(Vector2 scrollDelta)
		{
			if (pinnedRow == null)
			{
				return;
			}
			// Scrollable distance; for example, content of 1000 in a viewport of 600 gives 400.
			scrollContentHeight = scrollRect.content.rect.height - scrollRect.viewport.rect.height;
			// Scroll offset below which the row would sit under the viewport bottom, for example
			// 220 + 80 - 600 = -300.
			pinBottomOffset = pinTopOffset + pinnedRow.rect.height - scrollRect.viewport.rect.height;

			// Content shorter than the viewport cannot scroll, so both bounds collapse to 0 and
			// the row is never pinned to the bottom.
			if (scrollContentHeight < 0f)
			{
				scrollContentHeight = 0f;
				pinBottomOffset = 0f;
			}
			const float pivotX = .5f;
			// ScrollRect reports y = 1 at the top, so this turns it into pixels scrolled down from
			// the top.
			var scrollOffset = (1f - scrollDelta.y) * scrollContentHeight;
			if (scrollOffset > pinTopOffset)
			{
				// Once pinned, the row stays where it is until it is unpinned, even if the scroll
				// moves straight to the other edge.
				if (pinned)
				{
					return;
				}
				pinned = true;

				pinnedRow.pivot = new Vector2 (pivotX, 1f);
				pinnedRow.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, PinnedInset, pinnedRow.rect.height);
				// Reparenting with worldPositionStays false applies the top anchoring inside the
				// viewport.
				pinnedRow.SetParent(scrollRect.viewport, false);
			}
			else if (scrollOffset < pinBottomOffset)
			{
				if (pinned)
				{
					return;
				}
				pinned = true;

				pinnedRow.pivot = new Vector2 (pivotX, 0.0f);
				pinnedRow.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, PinnedInset, pinnedRow.rect.height);
				pinnedRow.SetParent(scrollRect.viewport, false);
			}
			else
			{
				if (pinned)
				{
					pinned = false;
					pinnedRow.pivot = new Vector2 (pivotX, 1f);
					pinnedRow.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, pinnedRow.rect.height);
					// Returned to the top of its wrapper, so it sits in the list again at its own
					// place.
					pinnedRow.SetParent(pinnedRowWrapper, false);
				}

			}
		}

		[UsedImplicitly]
		public void OnScrollChanged(Vector2 scrollDelta)
		{
			currentScrollDelta = scrollDelta;
			UpdatePinnedRow(currentScrollDelta);
		}
	}
}
