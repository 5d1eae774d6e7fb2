using UnityEngine;
using System;

namespace Zigzag.Types
{
	/// <summary>
	/// Basic structure of a touch function.
	/// This structure can send info to whatever target 
	/// you dictate to it.
	/// </summary>
	[Serializable]
	public class TouchFunction {
		/// <summary>
		/// ZIRBlock sends functionName, with functionParameter, to the first object tagged
		/// targetTag.
		/// </summary>
		public string functionName = "ChangeScore";
		public string targetTag = "GameController";
		public float functionParameter = 100.0f;
	}
}
