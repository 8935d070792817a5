// Stand-in for GameFramework's data tables (IDataRow, IDataTable) and UnityGameFramework.Runtime's
// DataTableComponent. CreateDataTable parses a table's text at once: one row per line through the
// row's ParseDataRow, empty lines and lines starting with '#' skipped, rows kept by their Id and in
// file order. GetDataRow(id) and the indexer (by id) answer null for a missing id.
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;

namespace GameFramework.DataTable
{
    public interface IDataRow
    {
        int Id
        {
            get;
        }

        void ParseDataRow(string dataRowText);
    }

    public interface IDataTable<T> : IEnumerable<T>
    {
        int Count
        {
            get;
        }

        T this[int id]
        {
            get;
        }

        T GetDataRow(int id);

        T GetDataRow(Predicate<T> condition);

        T[] GetAllDataRows();
    }

    internal abstract class DataTableBase
    {
        public abstract void AddDataRows(string text);
    }

    internal sealed class DataTable<T> : DataTableBase, IDataTable<T> where T : class, IDataRow, new()
    {
        private readonly Dictionary<int, T> m_RowsById = new Dictionary<int, T>();
        private readonly List<T> m_Rows = new List<T>();

        public int Count
        {
            get
            {
                return m_Rows.Count;
            }
        }

        public T this[int id]
        {
            get
            {
                return GetDataRow(id);
            }
        }

        public T GetDataRow(int id)
        {
            T row;
            return m_RowsById.TryGetValue(id, out row) ? row : null;
        }

        public T GetDataRow(Predicate<T> condition)
        {
            return m_Rows.Find(condition);
        }

        public T[] GetAllDataRows()
        {
            return m_Rows.ToArray();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_Rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override void AddDataRows(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                string rowText = line.TrimEnd('\r');
                if (rowText.Length == 0 || rowText[0] == '#')
                {
                    continue;
                }

                T row = new T();
                row.ParseDataRow(rowText);
                if (m_RowsById.ContainsKey(row.Id))
                {
                    throw new GameFrameworkException(string.Format("Already exist '{0}' in data table '{1}'.", row.Id, typeof(T).Name));
                }

                m_RowsById.Add(row.Id, row);
                m_Rows.Add(row);
            }
        }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class DataTableComponent : GameFrameworkComponent
    {
        private readonly Dictionary<Type, DataTableBase> m_DataTables = new Dictionary<Type, DataTableBase>();

        /// <summary>
        /// The table of rows of type T, or null when it was not created.
        /// </summary>
        public IDataTable<T> GetDataTable<T>() where T : IDataRow
        {
            DataTableBase dataTable;
            return m_DataTables.TryGetValue(typeof(T), out dataTable) ? (IDataTable<T>)dataTable : null;
        }

        /// <summary>
        /// Builds the table of dataRowType (a class implementing IDataRow) from the text of its
        /// table file; usable as soon as this returns.
        /// </summary>
        public void CreateDataTable(Type dataRowType, string text)
        {
            if (m_DataTables.ContainsKey(dataRowType))
            {
                throw new GameFrameworkException(string.Format("Already exist data table '{0}'.", dataRowType.Name));
            }

            DataTableBase dataTable = (DataTableBase)Activator.CreateInstance(typeof(DataTable<>).MakeGenericType(dataRowType));
            dataTable.AddDataRows(text);
            m_DataTables.Add(dataRowType, dataTable);
        }
    }
}
