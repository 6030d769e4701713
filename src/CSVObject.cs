/*
 * Parses CSV text via CSVReader into a grid indexed [column, row]. With a header row it also maps
 * each header name to its column and builds one CSVRow dictionary per row, which the enumerator
 * walks. Without a header row, only the grid and positional Get are filled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CSVObject : IEnumerable, IEnumerable<CSVRow>
{
	private string[,] _grid;
	// HashMap of (headername, column index)
	private Dictionary<string, int> _headerIndex = new Dictionary<string, int>();
	// start index of row of real contents
	private int _dataStartRow;
	private CSVRow[] _rowSet;

	// Default Constructor
	public CSVObject()
	{
	}

	// Constructor
	public CSVObject(string csvString, int headerRow = -1)
	{
		LoadCSV(csvString, headerRow);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	// Load CSV
	public bool LoadCSV(string csvString, int headerRow = -1)
	{
		string[] strHeaders = null;
		if (headerRow >= 0)
		{
			// load with header info
			_grid = CSVReader.SplitCsvGrid(csvString, headerRow, out strHeaders);
			// Rows after the header hold data; a non-zero value here also makes HaveHader return
			// true.
			_dataStartRow = headerRow + 1;
			for (int i = 0; i < ColNum; ++i)
				try
				{
					// A repeated header name overwrites its earlier entry, so the last column with
					// that name wins.
					_headerIndex[strHeaders[i]] = i;
				}
				catch
				{
					Debug.LogError("CSVObject.cs : header error");
				}

			// load for streaming
			_rowSet = new CSVRow[RowNum];
			for (int i = 0; i < RowNum; ++i)
			{
				_rowSet[i] = new CSVRow();
				foreach (KeyValuePair<string, int> pair in _headerIndex)
					try
					{
						// The grid is column-major: the header's column index comes first, the row
						// second.
						_rowSet[i][pair.Key] = _grid[pair.Value, i];
					}
					catch
					{
						Debug.LogError("CSVObject : data loading error");
					}
			}
		}
		else // load without header info
			_grid = CSVReader.SplitCsvGrid(csvString);

		return true;
	}

	public void UnloadCSV()
	{
		_grid = null;
		_headerIndex.Clear();
		_headerIndex = new Dictionary<string, int>();
		_dataStartRow = 0;
	}

	public bool HaveHader()
	{
		return (_dataStartRow > 0) ? true : false;
	}

	// Get number of rows
	public int RowNum { get { return _grid.GetUpperBound(1); } }

	public int ColNum { get { return _grid.GetUpperBound(0); } }

	public string Get(int row, string fieldname)
	{
		return _grid[_headerIndex[fieldname], row];
	}

	public string Get(int row, int column)
	{
		return _grid[column, row];
	}

	public string[,] DataSet()
	{
		return _grid;
	}

	public string[] GetHeader()
	{
		string[] strHeaders = new string[_headerIndex.Keys.Count];
		_headerIndex.Keys.CopyTo(strHeaders, 0);
		return strHeaders;
	}

	public IEnumerator<CSVRow> GetEnumerator()
	{
		return new CSVEnumerator(_rowSet);
	}
}

public class CSVRow : Dictionary<string, string>
{
	public void Dispose() { }
}
