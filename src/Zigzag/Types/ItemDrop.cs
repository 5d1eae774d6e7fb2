using UnityEngine;
using System;

namespace Zigzag.Types
{
	/// <summary>
	/// A class to show what Transform to generate on enemy death.
	/// </summary>
	[Serializable]
	public class ItemDrop {
		/// <summary>
		/// Serializable, so arrays of these can be edited in the Inspector.
		/// </summary>
		public Transform droppedObject;
		public int dropChance = 1;
	}
}
