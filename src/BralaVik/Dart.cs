/*
 * Looks up a dart's table row by id through the data table manager.
 */
namespace BralaVik
{
    public static partial class Logic
    {
        public static class Dart
        {
            public static DRDarts GetDart(int id)
            {
                return GameEntry.DataTable.GetDataTable<DRDarts>().GetDataRow(id);
            }
        }
    }
}
