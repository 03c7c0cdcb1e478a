/*
 * Builds a typed DataSet in code. The constructor adds only AdjustTable and ValueTable; the nested
 * ViewTable and LogViewTable types are built with the same column helpers but are not added to the
 * set. String and int columns default to DBNull and bool columns default to false. Only
 * AdjustTable and ValueTable get an auto-increment ID primary key, so only their rows can be
 * looked up by ID.
 */
using System;
using System.Data;

namespace ElveRo.PG5.OnlineWindow
{
	public class OnlineDS : DataSet
	{
		private AdjustTableDataTable m_AdjustTable = new AdjustTableDataTable();
		private ValueTableDataTable m_ValueTable = new ValueTableDataTable();

		public OnlineDS()
		{
			DataSetName = "OnlineDS";
			Tables.Add(m_AdjustTable);
			Tables.Add(m_ValueTable);
		}

		public AdjustTableDataTable AdjustTable
		{
			get { return m_AdjustTable; }
		}

		public ValueTableDataTable ValueTable
		{
			get { return m_ValueTable; }
		}

		private static void AddColumns(DataTable dt, Type type, object defaultValue, params string[] names)
		{
			foreach (string name in names)
				dt.Columns.Add(name, type).DefaultValue = defaultValue;
		}

		private static void AddIDColumn(DataTable dt)
		{
			DataColumn col = dt.Columns.Add("ID", typeof(int));
			// The step stays at its default of 1, so new rows get IDs 1, 2, 3 and so on.
			col.AutoIncrement = true;
			col.AutoIncrementSeed = 1;
			dt.PrimaryKey = new DataColumn[] { col };
		}

		public class AdjustTableDataTable : DataTable
		{
			public AdjustTableDataTable()
				: base("AdjustTable")
			{
				AddIDColumn(this);
				AddColumns(this, typeof(string), DBNull.Value, "Description", "Tooltip", "OnlineValue", "OfflineValue", "ModifyValue", "Resource");
				AddColumns(this, typeof(int), DBNull.Value, "GroupID", "FBox", "Index");
				AddColumns(this, typeof(bool), false, "Button", "Combo", "Comment", "ViewOnly", "Parameter", "WriteAccess");
			}

			/// <summary>
			/// Uses the ID primary key; returns null when no row has that ID.
			/// </summary>
			public DataRow FindByID(int ID)
			{
				return Rows.Find(ID);
			}
		}

		public class ValueTableDataTable : DataTable
		{
			public ValueTableDataTable()
				: base("ValueTable")
			{
				AddIDColumn(this);
				AddColumns(this, typeof(int), DBNull.Value, "Value", "FBox", "Index");
				AddColumns(this, typeof(string), DBNull.Value, "Text");
			}
		}

		/// <summary>
		/// Enumerating the table yields its DataRows, so a foreach can run directly over a
		/// ViewTable instance.
		/// </summary>
		public class ViewTableDataTable : DataTable, System.Collections.IEnumerable
		{
			public ViewTableDataTable()
				: base("ViewTable")
			{
				AddColumns(this, typeof(int), DBNull.Value, "AdjustID", "GroupID");
				AddColumns(this, typeof(string), DBNull.Value, "Description", "Tooltip", "Resource", "OnlineValue", "OfflineValue", "ModifyValue", "Set", "Get", "Up", "Down");
				AddColumns(this, typeof(bool), false, "Button", "Combo", "Comment", "ViewOnly", "Parameter", "WriteAccess");
			}

			public System.Collections.IEnumerator GetEnumerator()
			{
				return Rows.GetEnumerator();
			}
		}

		public class LogViewTableDataTable : DataTable
		{
			public LogViewTableDataTable()
				: base("LogViewTable")
			{
				// Here ID is a plain int column with no key or auto-increment, and every value and
				// timestamp column holds text.
				AddColumns(this, typeof(int), DBNull.Value, "ID", "GroupID");
				AddColumns(this, typeof(bool), false, "Use");
				AddColumns(this, typeof(string), DBNull.Value, "FBox", "Adjust", "OldValueString", "OnlineValueString", "ValueString", "BlockPage", "Timestamp", "User", "Position", "Value", "OldValue", "OnlineValue");
			}
		}
	}
}
