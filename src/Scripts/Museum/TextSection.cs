/*
 * Holds references to a section's title text, the title's shadow, and its content text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Museum {
	public class TextSection : MonoBehaviour {
		public Text Title;
		public Shadow TitleShadow;
		public Text Content;
	}
}
