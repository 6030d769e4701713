// Stand-in of the CSVReader helper: splits CSV text (quoted fields, "" escapes, commas and line breaks inside quotes) into a grid.
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The grid is read as [column, row] and has one spare empty column and row past the data, so
/// its upper bounds are the column and row counts that CSVObject.ColNum and RowNum loop up to.
/// </summary>
public static class CSVReader
{
	public static string[,] SplitCsvGrid(string csvText)
	{
		return ToGrid(ReadRecords(csvText), 0);
	}

	/// <summary>
	/// The record at index headerRow gives the header names; the grid holds only the records after
	/// it, starting at row 0.
	/// </summary>
	public static string[,] SplitCsvGrid(string csvText, int headerRow, out string[] headers)
	{
		List<List<string>> records = ReadRecords(csvText);
		headers = headerRow < records.Count ? records[headerRow].ToArray() : new string[0];
		return ToGrid(records, headerRow + 1);
	}

	static string[,] ToGrid(List<List<string>> records, int firstRecord)
	{
		int rows = System.Math.Max(0, records.Count - firstRecord);
		int width = 0;
		for (int y = 0; y < rows; y++)
			width = System.Math.Max(width, records[firstRecord + y].Count);

		var grid = new string[width + 1, rows + 1];
		for (int y = 0; y < rows; y++)
		{
			List<string> record = records[firstRecord + y];
			for (int x = 0; x < record.Count; x++)
				grid[x, y] = record[x];
		}
		return grid;
	}

	static List<List<string>> ReadRecords(string text)
	{
		var records = new List<List<string>>();
		var record = new List<string>();
		var field = new StringBuilder();
		bool inQuotes = false;
		bool pending = false;

		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (inQuotes)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
						inQuotes = false;
				}
				else
					field.Append(c);
				continue;
			}

			if (c == '"')
			{
				inQuotes = true;
				pending = true;
			}
			else if (c == ',')
			{
				record.Add(field.ToString());
				field.Length = 0;
				pending = true;
			}
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					i++;
				record.Add(field.ToString());
				field.Length = 0;
				records.Add(record);
				record = new List<string>();
				pending = false;
			}
			else
			{
				field.Append(c);
				pending = true;
			}
		}

		if (pending)
		{
			record.Add(field.ToString());
			records.Add(record);
		}
		return records;
	}
}
