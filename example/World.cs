// Plays the part of the mod loader and the game, which can't be had here: builds a small game world
// from a text file (one item a line, see README.md) and loads the plugin as the loader does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Landfall.TABS;
using Landfall.TABS.UnitEditor;
using UnityEngine;

namespace Example
{
	public static class World
	{
		public static void Main(string[] args)
		{
			Load(File.ReadAllLines(args[0]));
			StartPlugin();
		}

		/// <summary>
		/// Creates each item as the game holds it, the database lists included.
		/// </summary>
		public static void Load(string[] lines)
		{
			LandfallUnitDatabase database = LandfallUnitDatabase.GetDatabase();
			foreach (string line in lines)
			{
				string[] word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (word.Length < 2 || word[0].StartsWith("#")) continue;
				switch (word[0])
				{
					case "faction":
						Faction faction = ScriptableObject.CreateInstance<Faction>();
						faction.name = word[1];
						faction.Units = new UnitBlueprint[0];
						break;
					case "blueprint":
						UnitBlueprint unit = ScriptableObject.CreateInstance<UnitBlueprint>();
						unit.name = unit.Entity.Name = word[1];
						unit.Entity.GenerateNewID();
						unit.health = float.Parse(word[3], CultureInfo.InvariantCulture);
						unit.RightWeapon = database.Weapons.Find(weapon => weapon.name == word[4]);
						database.Units.Add(unit);
						Faction owner = Resources.FindObjectsOfTypeAll<Faction>().First(f => f.name == word[2]);
						owner.Units = owner.Units.Append(unit).ToArray();
						break;
					case "weapon":
						GameObject weapon = Item<WeaponItem>(word[1], database.Weapons);
						if (word[2] == "ranged") weapon.AddComponent<RangeWeapon>();
						else weapon.AddComponent<MeleeWeapon>();
						Model(weapon);
						break;
					case "cloth": Model(Item<PropItem>(word[1], database.CharacterProps)); break;
					case "move": Item<SpecialAbility>(word[1], database.CombatMoves); break;
					case "base": Item<Unit>(word[1], database.UnitBases); break;
					case "projectile": Item<ProjectileEntity>(word[1], database.Projectiles).AddComponent<ProjectileHit>(); break;
					case "effect": new GameObject(word[1]).AddComponent<UnitEffectBase>().effectID = int.Parse(word[2]); break;
					case "explosion": new GameObject(word[1]).AddComponent<Explosion>(); break;
					default: throw new FormatException("Unknown kind of item: " + line);
				}
			}
		}

		/// <summary>
		/// Loads the plugin as the mod loader does: its class TorbeRo.Loader goes on a new GameObject.
		/// </summary>
		public static void StartPlugin()
		{
			new GameObject("BepInEx_Manager").AddComponent(Assembly.Load("TorbeRo").GetType("TorbeRo.Loader"));
		}

		private static GameObject Item<T>(string name, List<GameObject> list) where T : Component, IDatabaseEntity
		{
			GameObject item = new GameObject(name);
			T entity = item.AddComponent<T>();
			entity.Entity.Name = name;
			entity.Entity.GenerateNewID();
			list.Add(item);
			return item;
		}

		// A child model with a renderer and a material of its own.
		private static void Model(GameObject item)
		{
			GameObject model = new GameObject(item.name + "_Model");
			model.transform.SetParent(item.transform);
			model.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = item.name } };
		}
	}
}
