/*
 * Splits one data-table line into its columns on tabs; empty cells stay columns.
 */
namespace BralaVik
{
    public static class DataTableExtension
    {
        public static string[] SplitDataRow(this string dataRowText)
        {
            return dataRowText.Split('\t');
        }
    }
}
