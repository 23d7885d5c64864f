// Stand-in for the UnityScript runtime piece that PlayVideoImage uses: UnityScript.Lang.Array.
// Only the members it calls.
using System.Collections.Generic;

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
