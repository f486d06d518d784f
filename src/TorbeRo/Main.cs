/*
 * Runs once at plugin start-up to apply Harmony patches, prepare JALVIROLoader and UManager, and
 * then hand game content to UManager for editing. Every loaded unit blueprint goes to
 * EditBlueprint, and every loaded GameObject is routed to one or more UManager edit methods
 * according to the components it carries. The db field is the one piece of state shared across
 * these calls; it goes to Init, EditBlueprint and EditMoves. After all edits, WriteIDCatalogues
 * dumps names and IDs from the Landfall database and from loaded objects into text files.
 */
using System;
using System.Linq;
using HarmonyLib;
using Landfall.Modding;
using UnityEngine;
using Landfall.TABS.GameState;
using Landfall.TABS;
using Landfall.TABS.UnitEditor;
using static Landfall.TABS.PoolManager;
using BepInEx;
using System.IO;
using System.Windows.Forms;
using SystemInformation = System.Windows.Forms.SystemInformation;


namespace TorbeRo;

[BepInPlugin("org.bepinex.plugins.TorbeRo", "TorbeRo", "1.0.0")]
public class Main : BaseUnityPlugin
{
    /// <summary>
    /// Passed to UManager.Init, EditBlueprint and EditMoves in Awake; WriteIDCatalogues does not
    /// use it and fetches its own database instead.
    /// </summary>
    public LandfallUnitDatabase db;

    public void Awake()
    {
        Debug.Log("Loaded TorbeRo.....");

        // Applies every Harmony patch class in this assembly under the id "TorbeRo", before any of
        // the edit passes below run.
        new Harmony("TorbeRo").PatchAll();

        // Only the singleton is requested here; the returned instance is not kept.
        JALVIROLoader.GetInstance();

        // Init is called before every Edit method below, so UManager receives db before it is
        // asked to change anything.
        UManager.Init(db);
        Debug.Log("Loaded TorbeRo............");

        // FindObjectsOfTypeAll also returns loaded assets and inactive objects, not just objects
        // in the open scene, so prefab blueprints are included.
        foreach (UnitBlueprint blueprint in Resources.FindObjectsOfTypeAll<UnitBlueprint>())
        {
            UManager.EditBlueprint(blueprint, db);
        }

        GameObject[] gameObjects = Resources.FindObjectsOfTypeAll<GameObject>();
        // The component checks are independent, not else-if: an object carrying both WeaponItem
        // and Explosion, for example, is passed to EditWeapon and then to EditExplosion, in the
        // order written.
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i].GetComponent<WeaponItem>())
                UManager.EditWeapon(gameObjects[i]);

            if (gameObjects[i].GetComponent<ProjectileHit>())
                UManager.EditProjectile(gameObjects[i]);

            if (gameObjects[i].GetComponent<SpecialAbility>())
                UManager.EditMoves(gameObjects[i], db);

            if (gameObjects[i].GetComponent<PropItem>())
                UManager.EditProp(gameObjects[i]);

            if (gameObjects[i].GetComponent<Explosion>())
                UManager.EditExplosion(gameObjects[i]);

            if (gameObjects[i].GetComponent<PlaySoundEffect>())
                UManager.EditEffects(gameObjects[i]);

            if(gameObjects[i].GetComponent<Unit>())
                UManager.EditUnits(gameObjects[i]);
            
            // Logs the array index once per object, so the console tracks progress through the
            // whole array.
            Debug.Log(i);
           
        }

        Debug.Log("Loaded TorbeRo Successfully");

        // Runs last, so the catalogue reads the database values after the edit passes above have
        // run.
        WriteIDCatalogues();
    }

    /// <summary>
    /// Writes one text file per category, each starting with a fixed header block. Units, weapons,
    /// moves, props, bases and projectiles come from the Landfall database and carry a running
    /// index. Effects and explosions come from every loaded object of that type and have no index.
    /// </summary>
    public static void WriteIDCatalogues()
    {
        //生成一个ID大全txt
		LandfallUnitDatabase database = LandfallUnitDatabase.GetDatabase();
		// The path is relative, so it resolves against the process working directory. The folder
		// is created only when it is missing.
		if (!Directory.Exists("模组数据导出"))
		{
			Directory.CreateDirectory("模组数据导出");
			Debug.Log("创建中....");
		}
		// CreateText replaces any existing file, so each run overwrites the previous catalogue
		// instead of appending to it.
		StreamWriter streamWriter = File.CreateText("模组数据导出\\" + "兵种IDs.txt");
		// A zero-based counter within each file: it is reset to 0 before every later list, so
		// entries in each file read 0, 1, 2 and so on.
		int num = 0;
		streamWriter.WriteLine("");
		streamWriter.WriteLine("------------------");
		streamWriter.WriteLine("Keys in '" + "兵种" + "蓝图" + "' :");
		streamWriter.WriteLine("------------------");
		streamWriter.WriteLine("");
		foreach (UnitBlueprint unitBlueprint in database.Units)
		{
			streamWriter.WriteLine("" + "编号" + "：" + num);
			streamWriter.WriteLine("Name：" + unitBlueprint.Name);
			// The mod ID and the ID come from the blueprint's database entity GUID, the pair that
			// identifies the unit.
			streamWriter.WriteLine("" + "modID" + "：" + unitBlueprint.Entity.GUID.m_modID);
			streamWriter.WriteLine("" + "ID" + "：" + unitBlueprint.Entity.GUID.m_ID);
			streamWriter.WriteLine("" + "damage" + "：" + unitBlueprint.damageMultiplier);
			streamWriter.WriteLine("是否双手：" + unitBlueprint.holdinigWithTwoHands.ToString());
			if (unitBlueprint.holdinigWithTwoHands)
			{
				streamWriter.WriteLine("" + "Right" + "：" + unitBlueprint.RightWeapon);
			}
			else
			{
				streamWriter.WriteLine("" + "Right" + "：" + unitBlueprint.RightWeapon);
			}
			streamWriter.WriteLine("" + "left" + "：" + unitBlueprint.LeftWeapon);
			// Concatenating a Unity object writes its ToString result, which is its name followed
			// by its type in parentheses.
			streamWriter.WriteLine("" + "unitBlueprint" + "：" + unitBlueprint);
			streamWriter.WriteLine("" + "health" + "：" + unitBlueprint.health);
			streamWriter.WriteLine("" + "movementSpeedMuiltiplier" + "：" + unitBlueprint.movementSpeedMuiltiplier);
			streamWriter.WriteLine("" + "base" + "：" + unitBlueprint.UnitBase);
			streamWriter.WriteLine("UnlockKey：" + unitBlueprint.Entity.UnlockKey);
			streamWriter.WriteLine("");
			num++;
		}
		Debug.Log("蓝图创建完毕");
		streamWriter.Close();
		StreamWriter streamWriter2 = File.CreateText("模组数据导出\\" + "武器IDs.txt");
		num = 0;
		streamWriter2.WriteLine("");
		streamWriter2.WriteLine("------------------");
		streamWriter2.WriteLine("Keys in '" + "武器" + "' :");
		streamWriter2.WriteLine("------------------");
		streamWriter2.WriteLine("");
		foreach (GameObject gameObject in database.Weapons)	
		{
			streamWriter2.WriteLine("" + "编号" + "：" + num);
			streamWriter2.WriteLine("Name：" + gameObject.name);
			// These checks are not exclusive: a weapon with neither component writes no type line,
			// and one with both writes two.
			if (gameObject.GetComponent<MeleeWeapon>())
			{
				streamWriter2.WriteLine("类型：近战");
			}
			if (gameObject.GetComponent<RangeWeapon>())
			{
				streamWriter2.WriteLine("类型：远程");
			}
			// The ID is taken from the first IDatabaseEntity found on the weapon or on its
			// children, so each weapon is expected to carry one.
			streamWriter2.WriteLine("" + "m_ID" + "：" + gameObject.GetComponentInChildren<IDatabaseEntity>().Entity.GUID.m_ID);
			streamWriter2.WriteLine("");
			num++;
		}
		Debug.Log("武器创建完毕");
		streamWriter2.Close();
		StreamWriter streamWriter3 = File.CreateText("模组数据导出\\" + "技能IDs.txt");
		num = 0;
		streamWriter3.WriteLine("");
		streamWriter3.WriteLine("------------------");
		streamWriter3.WriteLine("Keys in '" + "技能" + "' :");
		streamWriter3.WriteLine("------------------");
		streamWriter3.WriteLine("");
		foreach (GameObject gameObject2 in database.CombatMoves)
		{
			streamWriter3.WriteLine("" + "编号" + "：" + num);
			streamWriter3.WriteLine("Name：" + gameObject2.name);
			streamWriter3.WriteLine("" + "m_ID" + "：" + gameObject2.GetComponentInChildren<IDatabaseEntity>().Entity.GUID.m_ID);
			streamWriter3.WriteLine("");
			num++;
		}
		Debug.Log("技能创建完毕");
		streamWriter3.Close();
		StreamWriter streamWriter4 = File.CreateText("模组数据导出\\" + "服饰IDs.txt");
		num = 0;
		streamWriter4.WriteLine("");
		streamWriter4.WriteLine("------------------");
		streamWriter4.WriteLine("Keys in '" + "服饰" + "' :");
		streamWriter4.WriteLine("------------------");
		streamWriter4.WriteLine("");
		foreach (GameObject gameObject3 in database.CharacterProps)
		{
			streamWriter4.WriteLine("" + "编号" + "：" + num);
			streamWriter4.WriteLine("Name：" + gameObject3.name);
			streamWriter4.WriteLine("" + "m_ID" + "：" + gameObject3.GetComponentInChildren<IDatabaseEntity>().Entity.GUID.m_ID);
			streamWriter4.WriteLine("");
			num++;
		}
		Debug.Log("服饰创建完毕");
		streamWriter4.Close();
		StreamWriter streamWriter5 = File.CreateText("模组数据导出\\" + "模型IDs.txt");
		num = 0;
		streamWriter5.WriteLine("");
		streamWriter5.WriteLine("------------------");
		streamWriter5.WriteLine("Keys in '" + "模型" + "' :");
		streamWriter5.WriteLine("------------------");
		streamWriter5.WriteLine("");
		foreach (GameObject gameObject4 in database.UnitBases)
		{
			streamWriter5.WriteLine("" + "编号" + "：" + num);
			streamWriter5.WriteLine("Name：" + gameObject4.name);
			streamWriter5.WriteLine("" + "m_ID" + "：" + gameObject4.GetComponentInChildren<IDatabaseEntity>().Entity.GUID.m_ID);
			streamWriter5.WriteLine("");
			num++;
		}
		Debug.Log("模型创建完毕");
		streamWriter5.Close();
		StreamWriter streamWriter6 = File.CreateText("模组数据导出\\" + "子弹IDs.txt");
		num = 0;
		streamWriter6.WriteLine("");
		streamWriter6.WriteLine("------------------");
		streamWriter6.WriteLine("Keys in '" + "子弹" + "' :");
		streamWriter6.WriteLine("------------------");
		streamWriter6.WriteLine("");
		// Projectile entries record only the object name and no ID.
		foreach (GameObject gameObject5 in database.Projectiles)
		{
			streamWriter6.WriteLine("" + "编号" + "：" + num);
			streamWriter6.WriteLine("Name：" + gameObject5.name);
			streamWriter6.WriteLine("");
			num++;
		}
		Debug.Log("子弹创建完毕");
		streamWriter6.Close();

        var streamWriter9 = File.CreateText("模组数据导出\\效果IDs.txt");
            streamWriter9.WriteLine("");
            streamWriter9.WriteLine("------------------");
            streamWriter9.WriteLine("Keys in '" + "效果" + "' :");
			streamWriter9.WriteLine("------------------");
			streamWriter9.WriteLine("");
            // Unlike the lists above, this list is read from every loaded UnitEffectBase rather
            // than the database, and each entry gets a name and effectID but no running index.
            Resources.FindObjectsOfTypeAll<UnitEffectBase>().ToList().ForEach(delegate(UnitEffectBase effectBase)
				{
                    streamWriter9.WriteLine("Name：" + effectBase.name);
                    streamWriter9.WriteLine("" + "id" + "：" + effectBase.effectID);
                    streamWriter9.WriteLine("");
                }
			);
            Debug.Log("效果创建完毕");
            streamWriter9.Flush();
            streamWriter9.Close();

            var streamWriter10 = File.CreateText("模组数据导出\\爆炸IDs.txt");
            	streamWriter10.WriteLine("");
            	streamWriter10.WriteLine("------------------");
            	streamWriter10.WriteLine("Keys in '" + "爆炸" + "' :");
				streamWriter10.WriteLine("------------------");
				streamWriter10.WriteLine("");
            Resources.FindObjectsOfTypeAll<Explosion>().ToList().ForEach(delegate(Explosion objectEffect){
				// If reading the name throws, the exception text is written in its place, and the
				// blank separator line below is still written.
				try
			    {
                    streamWriter10.WriteLine("Name：" + objectEffect.name);
			    }
			    catch (Exception ex)
			    {
                    streamWriter10.WriteLine(ex.ToString());
			    }
                streamWriter10.WriteLine("");
				}
			);
            Debug.Log("爆炸创建完毕");
            streamWriter10.Flush();
            streamWriter10.Close();
    }
}
