// Stand-in for UnityScript.Lang, UnityScript's runtime library: its growable Array and the
// enumeration helper that compiled for-in loops call.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public void Add(object value) => List.Add(value);

		public void Push(object value) => List.Add(value);

		public int length => Count;

		public object this[int index] => List[index];
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object collection) => ((IEnumerable)collection).GetEnumerator();
	}
}
