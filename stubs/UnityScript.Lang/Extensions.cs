// Stand-in for UnityScript's runtime (UnityScript.Lang): the one call the scripts make.
using System;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		/// UnityScript's array.length.
		public static int get_length(Array a) { return a.Length; }
	}
}
