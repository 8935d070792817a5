namespace BralaVik
{
    public static partial class Logic
    {
        public static class Dart
        {
            public static DRDarts GetDart(int id)
            {
                var dataTable = GameEntry.DataTable.GetDataTable<DRDarts>();
                var drDart = dataTable.GetDataRow(id);
                return drDart;
            }
        }
    }
}
