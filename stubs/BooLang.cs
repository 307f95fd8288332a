// Stand-in for Boo.Lang, the Boo runtime that compiled UnityScript calls: only the members the
// scripts use.
namespace Boo.Lang
{
	public class DuckTypedAttribute : System.Attribute
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int UnboxInt32(object value) => System.Convert.ToInt32(value);
	}
}
