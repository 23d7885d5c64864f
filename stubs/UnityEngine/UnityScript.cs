// Stand-in for the UnityScript runtime pieces that PlayVideoImage imports: Boo.Lang.Runtime's
// RuntimeServices and UnityScript.Lang.Array. Only the members it calls.
using System;
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object op_Addition(string left, object right) { return left + right; }
		public static object Coerce(object value, Type toType) { return Convert.ChangeType(value, toType); }
	}
}

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();
		public void Add(object value) { items.Add(value); }
		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } }
	}
}
