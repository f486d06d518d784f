using System.Collections.Generic;
using System.Linq;
using BepInEx;
using HarmonyLib;
using Landfall.TABS;
using Landfall.TABS.GameState;
using Landfall.TABS.UI;
using TorbeRo;
using UnityEngine;
public class SLMATool
{
	private static Dictionary<string, Dictionary<string, object>> dicts;

	public static Dictionary<string, Dictionary<string, Dictionary<string, object>>> moddicts;

	static SLMATool()
	{
		dicts = new Dictionary<string, Dictionary<string, object>>();
		moddicts = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
	}
	/// <summary>
	/// Copies unitToCopy (or starts from a blank blueprint when it is null), names the copy, gives it
	/// a new ID, adds it to the game's units and to the faction, and sets the icon when one is given.
	/// </summary>
	public static UnitBlueprint CreateUnit(string name, UnitBlueprint unitToCopy, Faction faction, Sprite icon)
	{
		UnitBlueprint unit = unitToCopy != null ? Object.Instantiate(unitToCopy) : ScriptableObject.CreateInstance<UnitBlueprint>();
		unit.name = name;
		unit.Entity.Name = name;
		unit.Entity.GenerateNewID();
		if (icon != null)
		{
			unit.Entity.SpriteIcon = icon;
		}
		LandfallUnitDatabase.GetDatabase().Units.Add(unit);
		AddUnitToFaction(unit, faction);
		return unit;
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
				var roster = faction.Units.ToList();
				roster.Add(unit);
				// The property receives a new array, so references to the old roster stay
				// unchanged.
				faction.Units = roster.ToArray();
			}
		}
	}
}
