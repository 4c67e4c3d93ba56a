using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	/// <summary>
	/// The level-up row of an unlocked powerup; LevelUpScript fills its fields, as MentorUnlock's
	/// for a mentor.
	/// </summary>
	public class PowerupUnlock : MonoBehaviour
	{
		public Image IconImage;
		public Text TitleText;
		public Text NameText;
	}
}
