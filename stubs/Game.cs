// Stand-in for the game's own types (Landfall.TABS and the namespaces the plugin imports), which
// can't be had here: only the members that the plugin calls, holding no game content. The plugin
// sees the game's non-public members, as mods built against a publicized game assembly do.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("TorbeRo")]
[assembly: InternalsVisibleTo("Example")]
[assembly: InternalsVisibleTo("TorbeRo.Tests")]

namespace Landfall.Modding { public class ModLoader { } }

namespace Landfall.TABS.GameState { public class GameStateManager { } }

namespace Landfall.TABS.UI { public class UIManager { } }

namespace Landfall.TABS.AI.Components { public class TargetingComponent { } }

namespace Landfall.TABS.UnitEditor
{
	public class SpecialAbility : MonoBehaviour, IDatabaseEntity { public DatabaseEntity Entity { get; set; } = new DatabaseEntity(); }
}

namespace Landfall.TABS
{
	public class LandfallUnitDatabase
	{
		private static LandfallUnitDatabase database = new LandfallUnitDatabase();

		internal List<UnitBlueprint> Units = new List<UnitBlueprint>();
		internal List<GameObject> Weapons = new List<GameObject>();
		internal List<GameObject> CombatMoves = new List<GameObject>();
		internal List<GameObject> CharacterProps = new List<GameObject>();
		internal List<GameObject> UnitBases = new List<GameObject>();
		internal List<GameObject> Projectiles = new List<GameObject>();

		public static LandfallUnitDatabase GetDatabase() => database;
	}

	[Serializable]
	public struct DatabaseID
	{
		public int m_modID;
		public int m_ID;
	}

	[Serializable]
	public class DatabaseEntity
	{
		private static int lastID;

		public string Name;
		public DatabaseID GUID;
		public string UnlockKey;
		public Sprite SpriteIcon;

		/// <summary>
		/// Gives this entity an ID that no other entity has.
		/// </summary>
		public void GenerateNewID() => GUID.m_ID = ++lastID;
	}

	public interface IDatabaseEntity { DatabaseEntity Entity { get; } }

	public class UnitBlueprint : ScriptableObject
	{
		public DatabaseEntity Entity = new DatabaseEntity();
		public string Name => Entity.Name;
		public float health;
		public float damageMultiplier = 1f;
		public float movementSpeedMuiltiplier = 1f;
		public float sizeMultiplier = 1f;
		public bool holdinigWithTwoHands;
		public GameObject RightWeapon;
		public GameObject LeftWeapon;
		public GameObject UnitBase;
		public GameObject[] objectsToSpawnAsChildren = new GameObject[0];
		public GameObject[] m_props = new GameObject[0];
	}

	public class Faction : ScriptableObject { public UnitBlueprint[] Units { get; set; } }

	public class WeaponItem : MonoBehaviour, IDatabaseEntity { public DatabaseEntity Entity { get; set; } = new DatabaseEntity(); }

	public class PropItem : MonoBehaviour, IDatabaseEntity { public DatabaseEntity Entity { get; set; } = new DatabaseEntity(); }

	public class ProjectileEntity : MonoBehaviour, IDatabaseEntity { public DatabaseEntity Entity { get; set; } = new DatabaseEntity(); }

	public class Unit : MonoBehaviour, IDatabaseEntity { public DatabaseEntity Entity { get; set; } = new DatabaseEntity(); }

	public class MeleeWeapon : MonoBehaviour { }

	public class RangeWeapon : MonoBehaviour
	{
		public int numberOfObjects = 1;
		public float attackSpeedM = 1f;
	}

	public class ProjectileHit : MonoBehaviour { }

	public class Explosion : MonoBehaviour { }

	public class PlaySoundEffect : MonoBehaviour { }

	public class UnitEffectBase : MonoBehaviour { public int effectID; }

	public class PoolManager { }
}
