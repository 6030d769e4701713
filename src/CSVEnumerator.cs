using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Walks the rows of a CSVObject in order. A null row set (no header row loaded) gives no rows.
/// </summary>
public class CSVEnumerator : IEnumerator<CSVRow>
{
	private CSVRow[] _rowSet;
	private int _position = -1;

	public CSVEnumerator(CSVRow[] rowSet)
	{
		_rowSet = rowSet;
	}

	public CSVRow Current
	{
		get { return _rowSet[_position]; }
	}

	object IEnumerator.Current
	{
		get { return Current; }
	}

	public bool MoveNext()
	{
		if (_rowSet == null)
			return false;
		++_position;
		return _position < _rowSet.Length;
	}

	public void Reset()
	{
		_position = -1;
	}

	public void Dispose()
	{
	}
}
