/// <summary>
/// Computes the 32-bit FNV-1a hash of a string's UTF-16 chars; null yields 0.
/// </summary>
internal sealed class Fnv1aHasher
{
  internal static uint ComputeStringHash(string s)
  {
    uint num = 0;
    if (s != null)
    {
      num = 2166136261U;
      for (int index = 0; index < s.Length; ++index)
        num = ((uint) s[index] ^ num) * 16777619U;
    }
    return num;
  }
}
