/*
 * String codes naming comparison operators; LE stands for strictly less than and GR for strictly
 * greater than.
 */
namespace Ascom.Unite.Assign.Converters
{
   public static class ConverterOperator
   {
      public const string EqualTo = "EQ";

      public const string NotEqualTo = "NEQ";

      public const string LessThan = "LE";

      public const string LessThanOrEqualTo = "LEQ";

      public const string GreaterThan = "GR";

      public const string GreaterThanOrEqualTo = "GEQ";
   }
}
