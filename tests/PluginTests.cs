/*
 * Runs the example world and the plugin once through a shared xUnit fixture, then checks what the
 * plugin left behind: the name dictionaries in JALVIROLoader.SDic, the edited blueprints, weapons
 * and clothes, the copies kept in UPool, and the catalogue files in the export folder. Every test
 * reads the same process-wide objects, so the tests only read, and the one that changes SDic puts
 * the entry back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Landfall.TABS;
using TorbeRo;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorbeRo.Tests
{
	/// <summary>
	/// The game's state is process-wide, so the plugin starts once, on example/world.txt, for all tests.
	/// </summary>
	public class PluginFixture
	{
		/// <summary>
		/// Everything written to the console while the world loads and the plugin starts; the stub
		/// Debug.Log writes to the console, so plugin messages end up here.
		/// </summary>
		public string Log;

		public PluginFixture()
		{
			// Removes the export folder left by an earlier run, so the file checks can only pass
			// on files this run wrote.
			if (Directory.Exists("模组数据导出")) Directory.Delete("模组数据导出", true);
			// Output is redirected only around loading and starting and then put back, so later
			// output goes where it went before.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			// world.txt is looked up next to the test assembly, not in the working directory, so
			// it has to be copied to the build output.
			World.Load(File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "world.txt")));
			World.StartPlugin();
			Console.SetOut(console);
			Log = log.ToString();
		}
	}

	/// <summary>
	/// The collection name joins PluginTests and ToolTests to one PluginFixture instance, so the
	/// world is built and the plugin started once for both classes; with parallelization off they
	/// never run at the same time on that shared state.
	/// </summary>
	[CollectionDefinition("Plugin")]
	public class PluginCollection : ICollectionFixture<PluginFixture> { }

	[Collection("Plugin")]
	public class PluginTests
	{
		private readonly PluginFixture plugin;

		public PluginTests(PluginFixture plugin) { this.plugin = plugin; }

		/// <summary>
		/// Looks an item up by category and object name and casts it; an unknown key throws
		/// KeyNotFoundException and a wrong T throws InvalidCastException.
		/// </summary>
		internal static T Item<T>(string category, string name) => (T)JALVIROLoader.SDic[category][name];

		/// <summary>
		/// Takes the first renderer on the item or, failing that, on its descendants depth-first,
		/// and its first shared material; for items built by World.Model that is the renderer on
		/// the _Model child.
		/// </summary>
		internal static Color ColorOf(GameObject item) => item.GetComponentInChildren<Renderer>().sharedMaterials[0].color;

		[Fact]
		public void StartRunsMainAwakeToItsEndAndWritesTheEightCatalogues()
		{
			Assert.Contains("Loaded TorbeRo Successfully", plugin.Log);
			foreach (string kind in new[] { "兵种", "武器", "技能", "服饰", "模型", "子弹", "效果", "爆炸" })
				Assert.True(File.Exists("模组数据导出/" + kind + "IDs.txt"), kind);
		}

		[Fact]
		public void LoaderFindsItemsByNameAndEditBlueprintThrowsOnAMissingName()
		{
			// Repeated calls must return one instance, since SDic is filled only when the first
			// one is made.
			Assert.Same(JALVIROLoader.GetInstance(), JALVIROLoader.GetInstance());
			Assert.Equal("Jarl_Axe", Item<GameObject>("weapons", "Jarl_Axe").name);
			Assert.Equal("Ancient", Item<Faction>("factions", "Ancient").name);
			Assert.NotNull(Item<GameObject>("moves", "Dodge").GetComponent<Landfall.TABS.UnitEditor.SpecialAbility>());
			Assert.NotNull(Item<GameObject>("explosions", "Explosion_Lightning").GetComponent<Explosion>());
			// The example world creates no Sprite, so the plugin's sprite list is expected to stay
			// empty.
			Assert.Empty(UManager.sprites);

			Dictionary<string, object> blueprints = JALVIROLoader.SDic["blueprints"];
			object ballista = blueprints["Ballista"];
			// Taking Ballista out of the shared dictionary makes EditBlueprint hit a missing name;
			// the finally block puts it back so tests that run later still find it.
			blueprints.Remove("Ballista");
			try { Assert.Throws<KeyNotFoundException>(() => UManager.EditBlueprint(ScriptableObject.CreateInstance<UnitBlueprint>(), null)); }
			finally { blueprints["Ballista"] = ballista; }
		}

		[Fact]
		public void BlueprintEditsRenameAndReequipUnits()
		{
			UnitBlueprint zeus = Item<UnitBlueprint>("blueprints", "Zeus");
			GameObject thunderbolt = Item<GameObject>("weapons", "Throw_Thunderbolt");
			// Name reads Entity.Name, so this checks the name the plugin gave Zeus, while the
			// object name stays Zeus and still works as the SDic key.
			Assert.Equal("神王宙斯", zeus.Name);
			Assert.Equal(2500f, zeus.health);
			Assert.Equal(1.5f, zeus.damageMultiplier);
			Assert.Same(thunderbolt, zeus.RightWeapon);
			Assert.Same(thunderbolt, zeus.LeftWeapon);
			Assert.Equal(new[] { "Dodge", "JumpKick_Piratequeen_L", "Move_Thor_Lightning" }, zeus.objectsToSpawnAsChildren.Select(move => move.name));

			UnitBlueprint hoplite = Item<UnitBlueprint>("blueprints", "Hoplite");
			// Hoplite must hold the very object pooled under BS, not just an equal copy.
			Assert.Same(SLMA.UPool.MyPool.GetObject("BS"), hoplite.RightWeapon);
			Assert.Null(hoplite.LeftWeapon);
			Assert.True(Item<UnitBlueprint>("blueprints", "Sarissa").holdinigWithTwoHands);

			// Hera is found as the last unit of Ancient, since she is expected to be appended to
			// that faction's roster.
			UnitBlueprint hera = Item<Faction>("factions", "Ancient").Units.Last();
			Assert.Equal("赫拉", hera.Name);
			Assert.Equal(3555f, hera.health);
			Assert.Equal(5, hera.m_props.Length);
			Assert.Equal(new[] { "ProjectileDodge_Painter", "Fencer_Dodge", "Wings", "Move_Block_Thor", "Chukonu_Walk" }, hera.objectsToSpawnAsChildren.Select(move => move.name));
		}

		[Fact]
		public void WeaponEditsChangeTheNamedWeaponAndThePooledCopiesOnly()
		{
			RangeWeapon thunderbolt = Item<GameObject>("weapons", "Throw_Thunderbolt").GetComponent<RangeWeapon>();
			Assert.Equal(3, thunderbolt.numberOfObjects);
			Assert.Equal(1.2f, thunderbolt.attackSpeedM);
			Assert.Equal(1.2f, thunderbolt.transform.localScale.x);

			GameObject staff = Item<GameObject>("weapons", "Leg_WizardStaff");
			GameObject copy = SLMA.UPool.MyPool.GetObject("FZ");
			// The copy is tinted while the staff stays white; this only holds if the copy's
			// materials were instanced, because the stub's Instantiate clones the sharedMaterials
			// array but shares the Material objects in it.
			Assert.Equal(new Color(3f, 3f, 0f), ColorOf(copy));
			Assert.Equal(3, copy.GetComponent<RangeWeapon>().numberOfObjects);
			Assert.Equal(0.1f, copy.GetComponent<RangeWeapon>().attackSpeedM);
			Assert.Equal(new Color(1f, 1f, 1f), ColorOf(staff));
			Assert.Equal(1, staff.GetComponent<RangeWeapon>().numberOfObjects);
			Assert.Equal(1f, staff.GetComponent<RangeWeapon>().attackSpeedM);
		}

		[Fact]
		public void PooledAxeIsTintedAndShrunkForTheMinotaurAlone()
		{
			GameObject axe = Item<GameObject>("weapons", "Jarl_Axe");
			GameObject copy = SLMA.UPool.MyPool.GetObject("FT");
			UnitBlueprint minotaur = Item<UnitBlueprint>("blueprints", "Minotaur");
			Assert.Equal(new Color(1f, 0f, 0f), ColorOf(copy));
			Assert.Equal(0.8f, copy.transform.localScale.x);
			Assert.Same(copy, minotaur.RightWeapon);
			Assert.Same(copy, minotaur.LeftWeapon);
			Assert.Equal(new Color(1f, 1f, 1f), ColorOf(axe));
			Assert.Equal(1f, axe.transform.localScale.x);
		}

		[Fact]
		public void PropEditsTintTheZeusClothesOnly()
		{
			Assert.Equal(new Color(4f, 4f, 0f), ColorOf(Item<GameObject>("clothes", "Ancient_zeus001")));
			Assert.Equal(new Color(4f, 4f, 0f), ColorOf(Item<GameObject>("clothes", "zeushairandbeard001")));
			Assert.Equal(new Color(1f, 1f, 1f), ColorOf(Item<GameObject>("clothes", "Viking_Hair004")));
		}

		[Fact]
		public void CataloguesListTheWorldWithNumbersIdsAndEditedValues()
		{
			List<string> units = File.ReadAllLines("模组数据导出/兵种IDs.txt").ToList();
			// Each unit entry puts its number line just above the Name line and its ID two lines
			// below; for Hera the health line is eight lines below Name.
			int zeus = units.IndexOf("Name：神王宙斯");
			Assert.Equal("编号：0", units[zeus - 1]);
			Assert.Equal("ID：" + Item<UnitBlueprint>("blueprints", "Zeus").Entity.GUID.m_ID, units[zeus + 2]);
			Assert.Contains("health：2500", units);
			int hera = units.IndexOf("Name：赫拉");
			Assert.Equal("health：3555", units[hera + 8]);

			List<string> weapons = File.ReadAllLines("模组数据导出/武器IDs.txt").ToList();
			int axe = weapons.IndexOf("Name：Jarl_Axe");
			// A weapon entry runs number, Name, type and m_ID on four lines in a row; Jarl_Axe is
			// expected as number 1, and its m_ID must match the live WeaponItem.
			Assert.Equal(new[] { "编号：1", "Name：Jarl_Axe", "类型：近战", "m_ID：" + Item<GameObject>("weapons", "Jarl_Axe").GetComponent<WeaponItem>().Entity.GUID.m_ID }, weapons.GetRange(axe - 1, 4));
			Assert.Contains("Name：Effect_Burn", File.ReadAllLines("模组数据导出/效果IDs.txt"));
		}
	}
}
