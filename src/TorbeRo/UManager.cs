/*
 * Holds one mod's hooks for editing the game's unit database. Init creates a new unit and files
 * four weapon prefabs in SLMA.UPool.MyPool under short keys. The Edit methods that have bodies
 * then change the blueprints, weapons and props handed to them when these match entries in
 * JALVIROLoader.SDic or in that pool, by name or by object identity. EditBlueprint and EditWeapon
 * look up the unit name and pool keys that Init creates, so Init has to run before them. Many
 * edits multiply existing values, so editing the same object twice compounds them. The remaining
 * members are shorthand for SDic categories, reflective field access and copies registered in the
 * database.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Landfall.TABS;
using Landfall.TABS.AI.Components;

namespace TorbeRo {
  public static class UManager {
    public static LandfallUnitDatabase db; //db is the database from Totally Accurate Battle Simulator.
    public static UnitBlueprint units;
    public static Faction f;
    public static Dictionary<string, Dictionary<string, Dictionary<string, object>>> moddicts; //contains all dictionaries from UModLoader Resources
    public static GameObject gameObjects;
    public static string directory; //Usually C:/Program files (x86)/Steam/SteamApps/.../UnityModManager/UModLoader/Mods/YourMod

    /// <summary>
    /// Inside this method, db means the parameter; the static field of the same name is left as it
    /// is. Everything registered here is read back later: the unit name by EditBlueprint, and the
    /// four pool keys by EditBlueprint and EditWeapon.
    /// </summary>
    public static void Init(LandfallUnitDatabase db) { //Initialize things with the database (generate new IDs with Entity.GenerateNewID() )
      

      //An example :
      SLMATool.CreateUnit("赫拉", null, (Faction)JALVIROLoader.SDic["factions"]["Ancient"], null);

      // Each call files an SDic weapon under a short key. The objects that GetObject returns for
      // these keys are what EditBlueprint hands to units and what EditWeapon matches by identity,
      // so a key renamed here must be renamed in both places.
      SLMA.UPool.MyPool.AddObject("FZ", (GameObject)JALVIROLoader.SDic["weapons"]["Leg_WizardStaff"], true, HideFlags.DontSave);
      SLMA.UPool.MyPool.AddObject("FT", (GameObject)JALVIROLoader.SDic["weapons"]["Jarl_Axe"], true, HideFlags.DontSave);
      SLMA.UPool.MyPool.AddObject("BS", (GameObject)JALVIROLoader.SDic["weapons"]["Gladius"], true, HideFlags.DontSave);
      SLMA.UPool.MyPool.AddObject("DP", (GameObject)JALVIROLoader.SDic["weapons"]["Shield_Tower"], true, HideFlags.DontSave);
    }
    
    public static void InitDelayed(LandfallUnitDatabase db) { //Edit things with the database after .Init(db) has finished
      
    }
    
    /// <summary>
    /// Each block finds its blueprint by comparing Name with the stock blueprint in SDic, and an
    /// absent asset key makes the inner dictionary's indexer throw KeyNotFoundException. Health and
    /// damage use *=, so a second call on the same blueprint compounds them: under the Zeus block,
    /// a health of 100 becomes 250 after one pass and 625 after two.
    /// </summary>
    public static void EditBlueprint(UnitBlueprint unit, LandfallUnitDatabase db) { //Edit blueprints here !
      Debug.Log("s");
      //Example :
      
      //Here is to change the attributes of a blueprint : :
      if (unit.Name == ((UnitBlueprint)JALVIROLoader.SDic["blueprints"]["Zeus"]).Name) { // you can compare the current blueprint to a blueprint in UnitBlueprints.json
        unit.Entity.Name = "神王宙斯"; // Change the name
        unit.holdinigWithTwoHands = false;
        unit.RightWeapon = (GameObject)JALVIROLoader.SDic["weapons"]["Throw_Thunderbolt"];
        // Both hands now reference the same prefab object, so whatever EditWeapon does to that
        // prefab applies to both.
        unit.LeftWeapon = unit.RightWeapon;
        unit.damageMultiplier *= 1.5f;
        unit.health *= 2.5f;
        // This assignment replaces the blueprint's whole array of moves rather than adding to it.
        unit.objectsToSpawnAsChildren = new GameObject[] { (GameObject)JALVIROLoader.SDic["moves"]["Dodge"], (GameObject)JALVIROLoader.SDic["moves"]["JumpKick_Piratequeen_L"], (GameObject)JALVIROLoader.SDic["moves"]["Move_Thor_Lightning"] };
      }
      if (unit.Name == ((UnitBlueprint)JALVIROLoader.SDic["blueprints"]["Minotaur"]).Name) {
        unit.Entity.Name = "牛头人";
        unit.holdinigWithTwoHands = false;
        unit.RightWeapon = SLMA.UPool.MyPool.GetObject("FT");
        unit.LeftWeapon = unit.RightWeapon;
        unit.damageMultiplier *= 1.3f;
        unit.health *= 1.15f;
        unit.objectsToSpawnAsChildren = new GameObject[] { (GameObject)JALVIROLoader.SDic["moves"]["JumpKick_Piratequeen_L"], (GameObject)JALVIROLoader.SDic["moves"]["Move_Mammoth_Charge"] };
      }
      if (unit.Name == ((UnitBlueprint)JALVIROLoader.SDic["blueprints"]["Ballista"]).Name) {
        unit.Entity.Name = "弩炮";
        unit.sizeMultiplier *= 0.8f;
        unit.health *= 2f;
      }
      if (unit.Name == ((UnitBlueprint)JALVIROLoader.SDic["blueprints"]["Archer_Snake"]).Name) {
        unit.Entity.Name = "蛇弓箭手";
        unit.holdinigWithTwoHands = false;
        unit.RightWeapon = (GameObject)JALVIROLoader.SDic["weapons"]["Bow_Snake"];
        unit.LeftWeapon = unit.RightWeapon;
      }
      if (unit.Name == ((UnitBlueprint)JALVIROLoader.SDic["blueprints"]["Hoplite"]).Name) {
        unit.Entity.Name = "希腊重装兵";
        unit.holdinigWithTwoHands = false;
        // Only the right hand is changed here, so the left weapon stays as the stock blueprint had
        // it.
        unit.RightWeapon = SLMA.UPool.MyPool.GetObject("BS");
        unit.health *= 1.5f;
        unit.objectsToSpawnAsChildren = new GameObject[] { (GameObject)JALVIROLoader.SDic["moves"]["Boxer_Dodge"] };
      }
      if (unit.Name == ((UnitBlueprint)JALVIROLoader.SDic["blueprints"]["Sarissa"]).Name) {
        unit.Entity.Name = "希腊矛兵";
        unit.holdinigWithTwoHands = true;
        unit.RightWeapon = (GameObject)JALVIROLoader.SDic["weapons"]["SpearHoplite"];
        unit.health *= 1.2f;
      }
      if (unit.Name == ((UnitBlueprint)JALVIROLoader.SDic["blueprints"]["Shield_Roman"]).Name) {
        unit.Entity.Name = "希腊盾兵";
        unit.holdinigWithTwoHands = true;
        unit.RightWeapon = SLMA.UPool.MyPool.GetObject("DP");
        unit.health *= 2.2f;
      }
      //Here is to just edit something :
      if (unit.Entity.Name == "赫拉") { // compared with blueprint.Entity.Name instead of blueprint.Name, since this unit doesn't exist by default, and is generated with SLMATool.CreateUnit()
        unit.holdinigWithTwoHands = false;
        unit.RightWeapon = SLMA.UPool.MyPool.GetObject("FZ");
        unit.LeftWeapon = (GameObject)JALVIROLoader.SDic["weapons"]["HopliteShield"];
        unit.damageMultiplier *= 1.25f;
        // Health is set outright rather than multiplied, so unlike damage and size it does not
        // compound on a repeated call.
        unit.health = 3555;
        unit.sizeMultiplier *= 1.25f;
        // These arrays replace the props and moves the new unit received from CreateUnit. Every
        // name must exist in its SDic category, or the indexer throws before the array is
        // assigned.
        unit.m_props = new GameObject[] { (GameObject)JALVIROLoader.SDic["clothes"]["Viking_Hair004"], (GameObject)JALVIROLoader.SDic["clothes"]["Ancient_zeus001"], (GameObject)JALVIROLoader.SDic["clothes"]["Good_Elephantrider_shirt001"], (GameObject)JALVIROLoader.SDic["clothes"]["Good_Timeninja_PTskirt001"], (GameObject)JALVIROLoader.SDic["clothes"]["Ancient_Sandals_High"] };
        unit.objectsToSpawnAsChildren = new GameObject[] { (GameObject)JALVIROLoader.SDic["moves"]["ProjectileDodge_Painter"], (GameObject)JALVIROLoader.SDic["moves"]["Fencer_Dodge"], (GameObject)JALVIROLoader.SDic["moves"]["Wings"], (GameObject)JALVIROLoader.SDic["moves"]["Move_Block_Thor"], (GameObject)JALVIROLoader.SDic["moves"]["Chukonu_Walk"] };
      }
    }
    
    /// <summary>
    /// Matching is by object identity: a weapon is changed only when it is the very object stored
    /// in SDic or returned by the pool, not some other copy with the same name. A weapon without a
    /// RangeWeapon component makes GetComponent return null, and the assignment after it throws.
    /// </summary>
    public static void EditWeapon(GameObject weapon, UnitBlueprint unit = null) { //Edit weapons here !
      if (weapon == (GameObject)JALVIROLoader.SDic["weapons"]["Throw_Thunderbolt"]) {
        // Scale is multiplied while the RangeWeapon values are assigned, so editing the same
        // prefab twice compounds only the scale: 1.2 becomes 1.44.
        weapon.transform.localScale *= 1.2f;
        weapon.GetComponent<RangeWeapon>().numberOfObjects = 3; // The bolt
        weapon.GetComponent<RangeWeapon>().attackSpeedM = 1.2f;
      }
      if (weapon == SLMA.UPool.MyPool.GetObject("FT")) {
        // Renderer.materials returns this renderer's own material instances, so the recolouring
        // touches only this weapon and its children, not other objects that share the original
        // materials.
        foreach (Renderer renderer in weapon.GetComponentsInChildren<Renderer>()) foreach (Material material in renderer.materials) { material.color = new Color(1f, 0f, 0f); }
        weapon.transform.localScale *= 0.8f;
      }
      if (weapon == (GameObject)JALVIROLoader.SDic["weapons"]["Bow_Snake"]) {
        weapon.GetComponent<RangeWeapon>().numberOfObjects = 2;
        weapon.transform.localScale *= 0.9f;
      }
      if (weapon == SLMA.UPool.MyPool.GetObject("BS")) {
        foreach (Renderer renderer in weapon.GetComponentsInChildren<Renderer>()) foreach (Material material in renderer.materials) { material.color = new Color(2f, 0f, 0f); }
        weapon.transform.localScale *= 0.95f;
      }
      if (weapon == (GameObject)JALVIROLoader.SDic["weapons"]["SpearHoplite"]) {
        foreach (Renderer renderer in weapon.GetComponentsInChildren<Renderer>()) foreach (Material material in renderer.materials) {  material.color = new Color(3f, 3f, 1f); }
        weapon.transform.localScale *= 1.5f;
      }
      if (weapon == SLMA.UPool.MyPool.GetObject("FZ")) {
        foreach (Renderer renderer in weapon.GetComponentsInChildren<Renderer>()) foreach (Material material in renderer.materials) { material.color = new Color(3f, 3f, 0f); }
        weapon.GetComponent<RangeWeapon>().numberOfObjects = 3;
        weapon.GetComponent<RangeWeapon>().attackSpeedM = 0.1f;
      }
      if (weapon == SLMA.UPool.MyPool.GetObject("DP")) {
        foreach (Renderer renderer in weapon.GetComponentsInChildren<Renderer>()) foreach (Material material in renderer.materials) { material.color = new Color(3f, 3f, 0f);}
      }
    }
    
    /// <summary>
    /// Both blocks compare by object identity with SDic clothes entries, and each sets every
    /// material on the prop and its children to the same colour.
    /// </summary>
    public static void EditProp(GameObject cloth, UnitBlueprint unit = null) { //Edit Props eg. Hats/Accessories here
      if (cloth == (GameObject)JALVIROLoader.SDic["clothes"]["zeushairandbeard001"]) {
        foreach (Renderer renderer in cloth.GetComponentsInChildren<Renderer>()) {
          foreach (Material material in renderer.materials) { material.color = new Color(4f, 4f, 0f); }
        }
      }
      if (cloth == (GameObject)JALVIROLoader.SDic["clothes"]["Ancient_zeus001"]) {
        foreach (Renderer renderer in cloth.GetComponentsInChildren<Renderer>()) {
          foreach (Material material in renderer.materials) { material.color = new Color(4f, 4f, 0f); }
        }
      }
    }
    
    public static void EditMoves(GameObject move, LandfallUnitDatabase db, UnitBlueprint unit = null) { //Edit Moves eg. Jumps, kicks, dodges, etc. here
      
    }
    
    public static void EditProjectile(GameObject proj, UnitBlueprint unit = null) { //Edit Projectile eg. DodgeObjects, InstantEffectsOnHit here
      
    }

    //Class' variables : [We recommend putting your nested Dictionaries in here]
    public static Dictionary<string, object> blueprints { get { return JALVIROLoader.SDic["blueprints"]; } }
    /// <summary>
    /// Private and public, instance and static fields of the object's own type are found, and
    /// those of its base classes unless private; returns null when no field has that name.
    /// </summary>
    public static object GetField<T>(this T self, string name) where T : class {
      var field = self.GetType().GetField(name, ~System.Reflection.BindingFlags.DeclaredOnly);
      if (field != null) return field.GetValue(self);
      return null;
    }
    /// <summary>
    /// Does nothing when no field has the name. FieldInfo.SetValue throws ArgumentException when
    /// value can't be assigned to the field's type.
    /// </summary>
    public static T SetField<T>(this T self, string name, object value) where T : class {
      var field = self.GetType().GetField(name, ~System.Reflection.BindingFlags.DeclaredOnly);
      if (field != null) field.SetValue(self, value);
      return self;
    }
    public static Dictionary<string, object> clothes { get { return JALVIROLoader.SDic["clothes"]; } }
    public static Dictionary<string, object> effects { get { return JALVIROLoader.SDic["effects"]; } }
    public static Dictionary<string, object> explosions { get { return JALVIROLoader.SDic["explosions"]; } }
    public static Dictionary<string, object> factions { get { return JALVIROLoader.SDic["factions"]; } }
    public static Dictionary<string, object> materials { get { return JALVIROLoader.SDic["materials"]; } }
    public static Dictionary<string, object> moves { get { return JALVIROLoader.SDic["moves"]; } }
    public static Dictionary<string, object> weapons { get { return JALVIROLoader.SDic["weapons"]; } }
    public static Dictionary<string, object> bases { get { return JALVIROLoader.SDic["bases"]; } }
    public static Dictionary<string, object> sprites { get { return JALVIROLoader.SDic["sprites"]; } }

    public static void EditEffects(GameObject effect) {
      
    }
    
    public static void EditExplosion(GameObject explosion) {
      
    }
    
    /// <summary>
    /// Adds obj to the pool under name, renames the returned object and its database entity, and
    /// replaces the entity's ID using GenerateNewID. The copy then goes into one private list of
    /// the database, chosen by the first matching entity type in the order weapon, prop, special
    /// ability, projectile. Any other entity type, or no entity at all, leaves it out of these
    /// lists.
    /// </summary>
    public static GameObject CreateCopy(string name, GameObject obj, HideFlags hideFlags = HideFlags.DontSave) { //used to help creating new things based off previous things
      LandfallUnitDatabase db = LandfallUnitDatabase.GetDatabase();

      GameObject copy = SLMA.UPool.MyPool.AddObject(name, obj, true, hideFlags);
      var item = copy.GetComponentInChildren<IDatabaseEntity>();
      copy.name = name;

      if (item != null) {
        item.Entity.Name = name;
        item.Entity.GenerateNewID();
        // Each list is a private field of LandfallUnitDatabase found by name through reflection.
        // If that name doesn't match a field, GetField returns null and the call throws
        // NullReferenceException.
        if (item is WeaponItem) ((List<GameObject>)typeof(LandfallUnitDatabase).GetField("Weapons", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(db)).Add(copy);
        else if (item is PropItem) ((List<GameObject>)typeof(LandfallUnitDatabase).GetField("CharacterProps", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(db)).Add(copy);
        else if (item is Landfall.TABS.UnitEditor.SpecialAbility) ((List<GameObject>)typeof(LandfallUnitDatabase).GetField("CombatMoves", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(db)).Add(copy);
        else if (item is ProjectileEntity) ((List<GameObject>)typeof(LandfallUnitDatabase).GetField("Projectiles", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(db)).Add(copy);
        
      }

      return copy;
    }

    public static void EditUnits(GameObject unit) { //Edit Specific Unit Prefabs here
      
    }
    
  }
}
