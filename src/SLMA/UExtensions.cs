/*
 * Extension helpers for Unity objects and plain classes: copying, reading and writing fields and
 * properties by reflection, setting hide flags over a whole transform hierarchy, and a dictionary
 * lookup that falls back to a substring match on keys. Copy failures are logged and skipped, while
 * SetField and GetField catch nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Landfall.TABS;

namespace SLMA {

	public static class UExtensions 
	{
		/// <summary>
		/// Only members of the static type T are copied onto a new component of type T, so a
		/// derived component passed as its base type loses its derived fields.
		/// </summary>
		public static GameObject AddCopiedComponent<T>(this GameObject obj, T componentToCopy) where T : Component
		{
			return DeepCopyOf(obj.AddComponent<T>(), componentToCopy).gameObject;
		}

		/// <summary>
		/// Works depth-first: this object's flags are set first, then each child's whole subtree,
		/// and tf is returned for chaining.
		/// </summary>
		public static Transform SetHideFlagsChildren(this Transform tf, HideFlags flags = HideFlags.DontSave) 
		{
			if (tf.gameObject != null)
				tf.gameObject.SetHideFlags(flags);

			if (tf.childCount > 0) {
				for (int i = 0; i < tf.childCount; i++) {
					tf.GetChild(i).SetHideFlagsChildren(flags);
				}
			}
			return tf;
		}

		public static T SetHideFlags<T>(this T obj, HideFlags flags = HideFlags.DontSave) where T : UnityEngine.Object
		{
			obj.hideFlags = flags;
			return obj;
		}

		/// <summary>
		/// Reads the members of typeof(T), not of the runtime type. The flags are every
		/// BindingFlags value except DeclaredOnly, which takes in non-public, static and inherited
		/// non-private members and also sets IgnoreCase. Fields are copied first and then
		/// read-write properties, so a setter may overwrite a field that was just copied.
		/// </summary>
		public static T DeepCopyOf<T>(this T self, T from) where T : class
		{
			foreach (var field in typeof(T).GetFields(~System.Reflection.BindingFlags.DeclaredOnly)) {
				try { field.SetValue(self, field.GetValue(from)); }
				catch { UnityEngine.Debug.Log("[UModLoader] Couldn't DeepCopy a field... :("); }
			}
			foreach (var prop in typeof(T).GetProperties(~System.Reflection.BindingFlags.DeclaredOnly)) {
				if (prop.CanWrite && prop.CanRead)
				{
					try { prop.SetValue(self, prop.GetValue(from)); }
					catch { UnityEngine.Debug.Log("[UModLoader] Couldn't DeepCopy a property... :("); }
				}
			}
			return self;
		}

		public static T CopyField<T>(this T self, string name, T from) where T : class
		{
			var field = typeof(T).GetField(name, ~System.Reflection.BindingFlags.DeclaredOnly);
			if (field != null)
			{
				try { field.SetValue(self, field.GetValue(from)); return self; }
				catch { UnityEngine.Debug.Log("[UModLoader] Couldn't CopyField a field... :("); return self; }
			}
			else { UnityEngine.Debug.Log("[UModLoader] Couldn't CopyField : a field named '" + name + "' wasn't found"); return self; }
		}

		public static T CopyField<T>(this T self, string[] names, T from) where T : class //not using Dictionary<string, string> because object.field != string
		{
			foreach (var name in names) {
				var field = typeof(T).GetField(name, ~System.Reflection.BindingFlags.DeclaredOnly);
				// Returns at the first unknown name: fields named earlier stay copied, and later
				// names are never tried.
				if (field == null) 
				{ 
					UnityEngine.Debug.Log("[UModLoader] Couldn't CopyField : a field named '" + name + "' wasn't found");
					return self;
				} 
				try { field.SetValue(self, field.GetValue(from)); }
				catch { UnityEngine.Debug.Log("[UModLoader] Couldn't CopyField a field... :("); }
			}				
			return self;
		}

		public static T SetField<T>(this T self, string name, object value) where T : class
		{
			// Uses the runtime type, unlike CopyField. An unknown name is ignored, but a value of
			// the wrong type makes SetValue throw, and nothing here catches it.
			var field = self.GetType().GetField(name, ~System.Reflection.BindingFlags.DeclaredOnly);
			if (field != null) field.SetValue(self, value);
			return self;
		}

		public static object GetField<T>(this T self, string name) where T : class
		{
			// A null result means either that no such field exists or that the field holds null.
			var field = self.GetType().GetField(name, ~System.Reflection.BindingFlags.DeclaredOnly);
			if (field != null) return field.GetValue(self);
			return null;
		}

		public static object GetVal<T>(this Dictionary<string, T> dic, string containsString)
		{
			if (dic.ContainsKey(containsString))
			{
				return dic[containsString];
			}
			else
			{
				// With no exact key, every key containing the text counts and the last one in
				// enumeration order wins. For example, keys Sword_A and Sword_B searched with
				// Sword give found 2. No match returns default(T).
				int found = 0;
				T value = default;
				foreach (var pair in dic)
				{
					if (pair.Key.Contains(containsString))
					{
						value = pair.Value;
						found += 1;
					}
				}
				if (found > 1) UnityEngine.Debug.Log("[UModLoader] Found more than one result in Dictionary.GetVal() : returning the last found.");
				if (found == 0) UnityEngine.Debug.Log("[UModLoader] Didn't find any key in Dictionary.GetVal() containing : " + containsString);
				return value;
			}
		}
	}
}
