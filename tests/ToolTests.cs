/*
 * Tests the helper tools on their own: creating and adding units, the object pool, copies of
 * database items, the field copy and by-name field helpers, hide flags and GetVal. They share the
 * Plugin collection, so the world and plugin are already loaded, and items they create stay in the
 * process-wide database and object list for later tests.
 */
using System.Collections.Generic;
using Landfall.TABS;
using SLMA;
using UnityEngine;
using Xunit;

namespace TorbeRo.Tests
{
	[Collection("Plugin")]
	public class ToolTests
	{
		private static T Item<T>(string category, string name) => PluginTests.Item<T>(category, name);

		[Fact]
		public void CreateUnitCopiesTheBaseIntoTheDatabaseAndTheFaction()
		{
			UnitBlueprint ballista = Item<UnitBlueprint>("blueprints", "Ballista");
			Faction faction = ScriptableObject.CreateInstance<Faction>();
			// A fresh faction holding only Ballista keeps the roster check away from the factions
			// the plugin edited.
			faction.Units = new[] { ballista };
			Sprite icon = new Sprite();

			UnitBlueprint unit = SLMATool.CreateUnit("New_Ballista", ballista, faction, icon);
			Assert.Equal("New_Ballista", unit.Name);
			// The new unit needs its own ID and icon, while Ballista keeps its plugin-given name
			// and a null icon, which shows CreateUnit copied the base instead of editing it.
			Assert.NotEqual(ballista.Entity.GUID.m_ID, unit.Entity.GUID.m_ID);
			Assert.Same(icon, unit.Entity.SpriteIcon);
			Assert.Contains(unit, LandfallUnitDatabase.GetDatabase().Units);
			Assert.Equal(new[] { ballista, unit }, faction.Units);
			Assert.Equal("弩炮", ballista.Name);
			Assert.Null(ballista.Entity.SpriteIcon);
		}

		[Fact]
		public void AddUnitToFactionFollowsItsRules()
		{
			UnitBlueprint unit = ScriptableObject.CreateInstance<UnitBlueprint>();
			Faction faction = ScriptableObject.CreateInstance<Faction>();
			// A null unit or a null faction is ignored without an exception, so the roster stays
			// null.
			SLMATool.AddUnitToFaction(null, faction);
			SLMATool.AddUnitToFaction(unit, null);
			Assert.Null(faction.Units);

			SLMATool.AddUnitToFaction(unit, faction);
			UnitBlueprint[] roster = faction.Units;
			Assert.Equal(new[] { unit }, roster);
			// Adding the same unit again appends a duplicate, and the roster array read before
			// stays one long, so each add assigns a new array.
			SLMATool.AddUnitToFaction(unit, faction);
			Assert.Equal(new[] { unit, unit }, faction.Units);
			Assert.Equal(new[] { unit }, roster);
		}

		[Fact]
		public void PoolKeepsASeparateCopyHiddenDownToItsChildren()
		{
			GameObject shield = Item<GameObject>("weapons", "HopliteShield");
			GameObject copy = UPool.MyPool.AddObject("Test_Shield", shield, true, HideFlags.DontSave);
			Assert.NotSame(shield, copy);
			// The copy's child is hidden and the original's child is not; this rests on the stub
			// copying children along with the GameObject.
			Assert.Equal(HideFlags.DontSave, copy.transform.GetChild(0).gameObject.hideFlags);
			Assert.Equal(HideFlags.None, shield.transform.GetChild(0).gameObject.hideFlags);
			Assert.Same(copy, UPool.MyPool.GetObject("Test_Shield"));
		}

		[Fact]
		public void CreateCopyRegistersRenamedClonesWithNewIds()
		{
			GameObject axe = Item<GameObject>("weapons", "Jarl_Axe");
			int axeID = axe.GetComponent<WeaponItem>().Entity.GUID.m_ID;
			GameObject clone = UManager.CreateCopy("Test_Axe", axe);
			Assert.Equal("Test_Axe", clone.name);
			Assert.Equal("Test_Axe", clone.GetComponent<WeaponItem>().Entity.Name);
			// The clone gets a new ID and name while the axe keeps both; that needs the entity
			// copied, which the stub's Instantiate does by member-wise copying a serializable
			// field such as DatabaseEntity.
			Assert.NotEqual(axeID, clone.GetComponent<WeaponItem>().Entity.GUID.m_ID);
			Assert.Contains(clone, LandfallUnitDatabase.GetDatabase().Weapons);
			Assert.Equal("Jarl_Axe", axe.GetComponent<WeaponItem>().Entity.Name);
			Assert.Equal(axeID, axe.GetComponent<WeaponItem>().Entity.GUID.m_ID);

			GameObject cloth = UManager.CreateCopy("Test_Hair", Item<GameObject>("clothes", "Viking_Hair004"));
			Assert.Equal("Test_Hair", cloth.GetComponent<PropItem>().Entity.Name);
			Assert.Contains(cloth, LandfallUnitDatabase.GetDatabase().CharacterProps);
		}

		[Fact]
		public void CopyHelpersCopyOwnAndInheritedFieldsShallowlyAndStopAtAMissingName()
		{
			RangeWeapon from = new GameObject("From").AddComponent<RangeWeapon>();
			from.numberOfObjects = 5;
			from.hideFlags = HideFlags.DontSave;
			RangeWeapon copy = new GameObject("To").AddCopiedComponent(from).GetComponent<RangeWeapon>();
			Assert.Equal(5, copy.numberOfObjects);
			// hideFlags is declared on Object, so this shows inherited members are copied too.
			Assert.Equal(HideFlags.DontSave, copy.hideFlags);

			UnitBlueprint source = ScriptableObject.CreateInstance<UnitBlueprint>();
			source.health = 7f;
			source.sizeMultiplier = 3f;
			// The Entity reference is shared, so DeepCopyOf copies fields shallowly.
			Assert.Same(source.Entity, ScriptableObject.CreateInstance<UnitBlueprint>().DeepCopyOf(source).Entity);
			Assert.Equal(7f, ScriptableObject.CreateInstance<UnitBlueprint>().CopyField("health", source).health);
			// Copying stops at the missing name: health (7) is copied, but sizeMultiplier is not
			// and stays at its default of 1 although the source holds 3.
			UnitBlueprint target = ScriptableObject.CreateInstance<UnitBlueprint>().CopyField(new[] { "health", "missing", "sizeMultiplier" }, source);
			Assert.Equal(7f, target.health);
			Assert.Equal(1f, target.sizeMultiplier);
		}

		[Fact]
		public void FieldsAreReadAndWrittenByNameAndMissingNamesChangeNothing()
		{
			UnitBlueprint unit = ScriptableObject.CreateInstance<UnitBlueprint>();
			UExtensions.SetField(unit, "health", 5f);
			Assert.Equal(5f, UExtensions.GetField(unit, "health"));
			UManager.SetField(unit, "health", 6f);
			Assert.Equal(6f, UManager.GetField(unit, "health"));
			// A missing name changes nothing: SetField hands back the same object, health stays 6
			// and GetField gives null.
			Assert.Same(unit, UExtensions.SetField(unit, "missing", 1f));
			UManager.SetField(unit, "missing", 1f);
			Assert.Equal(6f, unit.health);
			Assert.Null(UExtensions.GetField(unit, "missing"));
			Assert.Null(UManager.GetField(unit, "missing"));
		}

		[Fact]
		public void SetHideFlagsChildrenReachesEveryDescendant()
		{
			GameObject root = new GameObject("Root"), child = new GameObject("Child"), grandchild = new GameObject("Grandchild");
			child.transform.SetParent(root.transform);
			grandchild.transform.SetParent(child.transform);
			// Called with no flags, it sets DontSave, and the grandchild shows it reaches below
			// the first level.
			root.transform.SetHideFlagsChildren();
			Assert.Equal(HideFlags.DontSave, grandchild.hideFlags);
		}

		[Fact]
		public void GetValPrefersAnExactKeyThenTheLastSubstringMatch()
		{
			Dictionary<string, int> dic = new Dictionary<string, int> { { "Jarl_Axe", 1 }, { "Axe", 2 }, { "Axe_Big", 3 } };
			// Axe matches its exact key (2) although Jarl_Axe also contains it; Ax has no exact
			// key and is inside all three keys, and the last match, Axe_Big, wins (3); Bow matches
			// nothing and gives int's default, 0.
			Assert.Equal(2, dic.GetVal("Axe"));
			Assert.Equal(3, dic.GetVal("Ax"));
			Assert.Equal(0, dic.GetVal("Bow"));
		}
	}
}
