using System.Collections.Generic;
using UnityEngine;

namespace SLMA {

	/// <summary>
	/// Keeps hidden copies of game objects under a name, so that edits to a copy leave its original
	/// as it was.
	/// </summary>
	public class UPool 
	{
		public static UPool MyPool = new UPool();

		private Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

		/// <summary>
		/// Copies obj, hides the copy (and, with hideChildren, every descendant) and keeps it under name.
		/// </summary>
		public GameObject AddObject(string name, GameObject obj, bool hideChildren, HideFlags flags = HideFlags.DontSave)
		{
			GameObject copy = Object.Instantiate(obj);
			if (hideChildren)
				copy.transform.SetHideFlagsChildren(flags);
			else
				copy.SetHideFlags(flags);
			objects[name] = copy;
			return copy;
		}

		public GameObject GetObject(string name)
		{
			return objects[name];
		}
	}
}
