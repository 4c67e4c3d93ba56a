/*
 * Lets the player choose between two conflicting saved profiles. Show fills both profile cards,
 * stores one callback per side and opens with Confirm disabled. Picking a side highlights it,
 * clears the other side and enables Confirm, which runs the callback of the highlighted side. Hide
 * clears the callbacks and the selection.
 */
using System;
using Game.Model.Shared;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	public class ConflictPopup : MonoBehaviour {

		[Header("Prefab Bindings")]
		public Text TitleText;
		public Text MessageText;
		
		public ConflictPopupProfile LeftProfile;
		public ConflictPopupProfile RightProfile;
		
		public Button ConfirmButton;

		/// <summary>
		/// Set by Show and cleared by Hide; Hide also deselects both sides, so a Confirm after Hide
		/// never reaches these null callbacks.
		/// </summary>
		private Action onLeftSelected;
		private Action onRightSelected;
		
		public void Show(ConflictResolution profiles, Action onLeftSelected, Action onRightSelected)
		{
			MessageText.text = "Warning: the current progress will be lost if you choose the saved game from the cloud.";
			this.onLeftSelected = onLeftSelected;
			this.onRightSelected = onRightSelected;
			
			ConfirmButton.interactable = false;
			LeftProfile.SetProfile(profiles.LeftProfile);
			RightProfile.SetProfile(profiles.RightProfile);
			
			gameObject.SetActive(true);
		}
		
		public void Hide()
		{
			onLeftSelected = null;
			onRightSelected = null;
			
			RightProfile.IsSelected = false;
			LeftProfile.IsSelected = false;
			ConfirmButton.interactable = false;
			
			gameObject.SetActive(false);
		}

		
		/// <summary>
		/// UsedImplicitly stops the IDE from flagging these handlers as unused; they are reached
		/// only from outside the code, such as UI events.
		/// </summary>
		[UsedImplicitly]
		public void OnLeftProfileSelected()
		{
			RightProfile.IsSelected = false;
			LeftProfile.IsSelected = true;
			ConfirmButton.interactable = true;
		}
		
		[UsedImplicitly]
		public void OnRightProfileSelected()
		{
			LeftProfile.IsSelected = false;
			RightProfile.IsSelected = true;
			ConfirmButton.interactable = true;
		}

		[UsedImplicitly]
		public void OnConfirmPressed()
		{
			// With neither side selected, Confirm does nothing.
			if (LeftProfile.IsSelected)
			{
				onLeftSelected();
			}
			else if (RightProfile.IsSelected)
			{
				onRightSelected();
			}
		}
	}
}
