// Stand-in for BepInEx, the mod loader, which can't be had here: the plugin base class and attribute.
using System;

namespace BepInEx
{
	public class BaseUnityPlugin : UnityEngine.MonoBehaviour { }

	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		public BepInPlugin(string GUID, string Name, string Version) { }
	}
}
