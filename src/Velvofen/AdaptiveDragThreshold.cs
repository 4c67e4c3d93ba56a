/*
 * Scales the EventSystem's drag threshold with screen DPI, so a drag needs a similar physical
 * distance on every screen. The threshold is dpi / referenceDPI × referencePixelDrag, rounded.
 * With the defaults, 400 dpi gives 32 pixels. When runOnStart is set, Start applies it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velvofen
{
	public class AdaptiveDragThreshold : MonoBehaviour
	{
		[SerializeField]
		private EventSystem eventSystem;
		[SerializeField]
		private int referenceDPI = 100;
		[SerializeField]
		private float referencePixelDrag = 8;
		[SerializeField]
		private bool runOnStart = true;

		internal void Start ()
		{
			// Keeps an inspector-assigned event system; else takes the first one found in the scene.
			if (eventSystem == null)
			{
				eventSystem = FindObjectOfType<EventSystem>();
			}
			if (runOnStart)
			{
				UpdatePixelDrag(GetPixelDragThreshold());
			}
		}

		public int GetPixelDragThreshold()
		{
			// Unity reports Screen.dpi as 0 when it cannot tell, which gives a threshold of 0.
			int pixelDragThreshold = Mathf.RoundToInt(Screen.dpi / referenceDPI * referencePixelDrag);

			return pixelDragThreshold;
		}

		public void UpdatePixelDrag(int pixelDragThreshold)
		{
			// Without an event system, only a warning is logged and the threshold stays unchanged.
			if (eventSystem == null)
			{
				Debug.LogWarning("Trying to set pixel drag for adapting to screen dpi, but there is no event system assigned to the script", this);
			}
			else
			{
				Debug.LogWarning("Settting pixel drag threshold to " + pixelDragThreshold, this);
				eventSystem.pixelDragThreshold = pixelDragThreshold;
			}
		}
	}

}
