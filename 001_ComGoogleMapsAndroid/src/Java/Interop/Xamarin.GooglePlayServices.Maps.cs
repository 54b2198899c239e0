/*
 * Registers no Java-package type mappings, since both arrays are empty; Lookup returns null when a
 * Java type has no mapping.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			global::Java.Interop.TypeManager.RegisterPackages(new string[]{}, new global::System.Converter<string, global::System.Type> []{});
		}

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			var t = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			if (t == null) return null;
			return global::System.Type.GetType (t);
		}
	}
}
