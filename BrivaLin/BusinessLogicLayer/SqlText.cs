/*
 * Doubles single quotes so text fits in a SQL string literal; null stays null.
 */
namespace BrivaLin.BusinessLogicLayer
{
    internal static class SqlText
    {
        public static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
