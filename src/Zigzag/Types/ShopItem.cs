using UnityEngine;
using System;

namespace Zigzag.Types
{
	/// <summary>
	/// The structure for a shop item. 
	/// This stores information like:
	/// - Item button
	/// - Is the item locked or not?
	/// - Cost to unlock. 0 if its free to unlock.
	/// - PlayerPrefs value to store unlock information in.
	/// </summary>
	[Serializable]
	public class ShopItem {
		public Transform itemButton;
		public int lockState = 0;
		public int costToUnlock = 10000;
		/// <summary>
		/// Each item needs its own playerPrefsName. Items left on the default "Van1Unlock" share
		/// one saved unlock state.
		/// </summary>
		public string playerPrefsName = "Van1Unlock";
	}
}
