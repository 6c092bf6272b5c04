/*
 * Reflection helpers for an enum type K: its names, its values as ints or boxed objects, and the
 * name for an int value. When K is not an enum, the framework call throws, the error is logged and
 * the method returns null.
 */
using UnityEngine;
using System;

namespace ElvaLia
{
	public class Enums : MonoBehaviour 
	{
		public static string[] GetEnumNames<K>()//works with Enums
		{
			string[] names = null;
			try
			{
				names = Enum.GetNames(typeof(K));
			}
			catch(Exception e)
			{
				Debug.LogError("[TypeEditor] The type you are trying to use is not an enum type. " + e.StackTrace);
			}
			return names;
		}
		
		public static int[] GetEnumIntValues<K>()//works with Enums
		{
			int[] ids = null;
			try
			{
				Array enumArray = Enum.GetValues(typeof(K));
				ids = new int[enumArray.Length];
				for(int i = 0, count = ids.Length; i < count; i++)
				{
					// Unboxing to int only succeeds for enums whose underlying type is int; other
					// cases land in the catch.
					ids[i] = (int)enumArray.GetValue(i);//the actual enum in int
				}
			}
			catch(Exception e)
			{
				Debug.LogError("[TypeEditor] The type you are trying to use is not an enum type. " + e.StackTrace);
			}
			return ids;
		}
		
		public static object[] GetEnumValues<K>()//works with Enums
		{
			object[] ids = null;
			try
			{
				Array enumArray = Enum.GetValues(typeof(K));
				ids = new object[enumArray.Length];
				for(int i = 0, count = ids.Length; i < count; i++)
				{
					ids[i] = enumArray.GetValue(i);
				}
			}
			catch(Exception e)
			{
				Debug.LogError("[TypeEditor] The type you are trying to use is not an enum type. " + e.StackTrace);
			}
			return ids;
		}
		
		public static string GetStringForEnumValue<K>(int value)
		{
			string name = string.Empty;
			string[] enumStrings = GetEnumNames<K>();
			int[] enumInts = GetEnumIntValues<K>();
			int index = -1;
			// Enum.GetNames and Enum.GetValues list members in the same order, so an index found
			// among the ints addresses the matching name. Example: values 0, 1 and 5 with value 5
			// give index 2; a missing value leaves index -1, and the empty string is returned.
			for(int i = 0, count = enumInts.Length; i < count; i ++)
			{
				int enumInt = enumInts[i];
				if(enumInt == value)
				{
					index = i;
					break;
				}
			}
			if(index >= 0 && index < enumStrings.Length)
			{
				name = enumStrings[index];
			}
			return name;
		}
	}
}
