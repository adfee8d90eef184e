// Stand-in for Boo's runtime (Boo.Lang): the one call the scripts make.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// Converts a value to the type, as Boo's dynamic casts do.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}
	}
}
