// Replacement for the runtime of Unity's UnityScript compiler (Boo.Lang), which no registry serves:
// the string joining that compiled UnityScript calls for `string + value` in either order.
using System.Globalization;

namespace Boo.Lang.Runtime
{
  public static class RuntimeServices
  {
    public static string op_Addition(string left, string right) => left + right;
    public static string op_Addition(string left, object right) => left + Text(right);
    public static string op_Addition(object left, string right) => Text(left) + right;
    static string Text(object value) => System.Convert.ToString(value, CultureInfo.InvariantCulture);
  }
}
