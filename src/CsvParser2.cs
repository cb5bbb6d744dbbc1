using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into rows of cells. Cells are separated by commas; a cell in double quotes may
/// hold commas and line breaks, and "" inside it stands for one quote. Lines end with CRLF or LF,
/// and empty lines (such as the line break at the end of the text) make no row.
/// </summary>
public static class CsvParser2
{
	public static string[][] Parse(string text)
	{
		List<string[]> rows = new List<string[]>();
		if (string.IsNullOrEmpty(text))
		{
			return rows.ToArray();
		}

		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool inQuotes = false;
		// True once the current row has any content, so a final line break adds no empty row.
		bool rowStarted = false;

		int i = 0;
		// A UTF-8 byte order mark at the start is not part of the first cell.
		if (text[0] == '\uFEFF')
		{
			i = 1;
		}

		for (; i < text.Length; i++)
		{
			char c = text[i];

			if (inQuotes)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						cell.Append('"');
						i++;
					}
					else
					{
						inQuotes = false;
					}
				}
				else
				{
					cell.Append(c);
				}
				continue;
			}

			if (c == '"')
			{
				inQuotes = true;
				rowStarted = true;
			}
			else if (c == ',')
			{
				cells.Add(cell.ToString());
				cell.Length = 0;
				rowStarted = true;
			}
			else if (c == '\r' || c == '\n')
			{
				// CRLF counts as one line break.
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					i++;
				}
				// A line with nothing on it at all is not a row.
				if (rowStarted)
				{
					cells.Add(cell.ToString());
					cell.Length = 0;
					rows.Add(cells.ToArray());
					cells.Clear();
					rowStarted = false;
				}
			}
			else
			{
				cell.Append(c);
				rowStarted = true;
			}
		}

		if (rowStarted)
		{
			cells.Add(cell.ToString());
			rows.Add(cells.ToArray());
		}

		return rows.ToArray();
	}
}
