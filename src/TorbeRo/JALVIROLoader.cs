using System.Collections.Generic;
using System.Linq;
using Landfall.TABS;
using UnityEngine;

namespace TorbeRo
{
	/// <summary>
	/// Holds the name dictionaries that UManager looks the game's items up in, one for each category,
	/// keyed by the item's object name.
	/// </summary>
	public class JALVIROLoader
	{
		private static JALVIROLoader instance;

		public static Dictionary<string, Dictionary<string, object>> SDic = new Dictionary<string, Dictionary<string, object>>();

		/// <summary>
		/// Fills SDic from what the game has loaded on the first call only; later calls hand back the
		/// same instance.
		/// </summary>
		public static JALVIROLoader GetInstance()
		{
			if (instance == null)
			{
				instance = new JALVIROLoader();
				LandfallUnitDatabase database = LandfallUnitDatabase.GetDatabase();
				Fill("blueprints", Resources.FindObjectsOfTypeAll<UnitBlueprint>());
				Fill("factions", Resources.FindObjectsOfTypeAll<Faction>());
				Fill("weapons", database.Weapons);
				Fill("moves", database.CombatMoves);
				Fill("clothes", database.CharacterProps);
				Fill("bases", database.UnitBases);
				Fill("effects", Resources.FindObjectsOfTypeAll<UnitEffectBase>().Select(effect => effect.gameObject));
				Fill("explosions", Resources.FindObjectsOfTypeAll<Explosion>().Select(explosion => explosion.gameObject));
				Fill("materials", Resources.FindObjectsOfTypeAll<Material>());
				Fill("sprites", Resources.FindObjectsOfTypeAll<Sprite>());
			}
			return instance;
		}

		private static void Fill(string category, IEnumerable<Object> items)
		{
			SDic[category] = new Dictionary<string, object>();
			foreach (Object item in items)
			{
				SDic[category][item.name] = item;
			}
		}
	}
}
