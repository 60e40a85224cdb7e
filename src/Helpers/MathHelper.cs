using System.Numerics;

namespace Game.Helpers
{
  public static class MathHelper
  {
    /// <summary>
    /// Writes up to fullDigits digits in full. Above, the exponent goes to a multiple of three
    /// (K, M, B, T, then e15, e18...) and the mantissa is truncated to significantDigits digits.
    /// Example: 12345 gives "12.3K".
    /// </summary>
    public static string ConvertToEngineeringNotation(BigInteger value, int fullDigits = 3, int significantDigits = 3)
    {
      var digits = value.ToString();
      if (digits.Length <= fullDigits)
        return digits;

      var exponent = (digits.Length - 1) / 3 * 3;
      var integerDigits = digits.Length - exponent;
      var mantissa = digits.Substring(0, integerDigits);
      if (significantDigits > integerDigits)
        mantissa += "." + digits.Substring(integerDigits, significantDigits - integerDigits);

      return mantissa + (exponent <= 12 ? " KMBT"[exponent / 3].ToString() : "e" + exponent);
    }
  }
}
