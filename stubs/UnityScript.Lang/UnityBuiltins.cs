// Replacement for the runtime of Unity's UnityScript compiler (UnityScript.Lang), which no registry serves:
// the built-in number conversions that compiled UnityScript calls.
namespace UnityScript.Lang
{
  public static class UnityBuiltins
  {
    public static int parseInt(float value) => (int)value;
    public static float parseFloat(int value) => value;
  }
}
