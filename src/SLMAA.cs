using System.Collections.Generic;
using System.Linq;
using BepInEx;
using HarmonyLib;
using Landfall.TABS;
using Landfall.TABS.GameState;
using Landfall.TABS.UI;
using TorbeRo;
using UnityEngine;
public class SLMAA
{
	private static Dictionary<string, Dictionary<string, object>> dicts;

	public static Dictionary<string, Dictionary<string, Dictionary<string, object>>> moddicts;

	static SLMAA()
	{
		dicts = new Dictionary<string, Dictionary<string, object>>();
		SLMAA.moddicts = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
	}
	/// <summary>
	/// Does nothing when either argument is null. A null roster becomes a one-entry array;
	/// otherwise the unit is appended, even if already present, by rebuilding the array.
	/// </summary>
	public static void AddUnitToFaction(UnitBlueprint unit, Faction faction)
	{
		if (faction != null && unit != null)
		{
			if (faction.Units == null)
			{
				faction.Units = new UnitBlueprint[] { unit };
			}
			else 
			{
				var cast = faction.Units.ToList();
				cast.Add(unit);
				// The property receives a new array, so references to the old roster stay
				// unchanged.
				faction.Units = cast.ToArray();
			}
		}
	}
}
