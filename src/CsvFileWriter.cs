using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Utility
{
	/// <summary>
	/// One line of a CSV file: its fields in order.
	/// </summary>
	public class CsvRow : List<string>
	{
	}

	/// <summary>
	/// Writes rows to a CSV file, one line a row.
	/// </summary>
	public class CsvFileWriter : StreamWriter
	{
		public CsvFileWriter(string filename) : base(filename)
		{
		}

		//a field with a comma, quote or line break is quoted, its quotes doubled
		public void WriteRow(CsvRow row)
		{
			StringBuilder line = new StringBuilder();
			for(int i = 0; i < row.Count; i++)
			{
				string field = row[i] ?? "";
				if(i > 0)
					line.Append(',');
				if(field.IndexOfAny(new char[] {',', '"', '\r', '\n'}) >= 0)
					field = "\"" + field.Replace("\"", "\"\"") + "\"";
				line.Append(field);
			}
			WriteLine(line.ToString());
		}
	}
}
