/*
 * When the plugin wakes, creates a TorbeRo GameObject that persists across scene loads and
 * attaches Main to it.
 */
using HarmonyLib;
using Landfall.Modding;
using UnityEngine;
using BepInEx;
namespace TorbeRo
{
	[BepInPlugin("org.bepinex.plugins.TorbeRo", "TorbeRo", "1.0.0")]
	internal class Loader : BaseUnityPlugin
	{
		private void Awake()
		{
			GameObject host = new GameObject("TorbeRo");
			Object.DontDestroyOnLoad(host);
			host.AddComponent<Main>();
		}
	}
}
