using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A config table read from CSV text: the first line names the columns and every further non-empty
/// line is a row. Cells are split on commas; a cell in double quotes may hold commas, and "" inside
/// it stands for one quote.
/// </summary>
public class CSVTable
{
    private string _name;
    private List<CSVDataObject> _rows = new List<CSVDataObject>();

    public static CSVTable CreateTable(string name, string text)
    {
        CSVTable table = new CSVTable();
        table._name = name;
        string[] lines = text.Replace("\r\n", "\n").Split('\n');
        List<string> columns = SplitLine(lines[0]);
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            List<string> cells = SplitLine(lines[i]);
            Dictionary<string, string> row = new Dictionary<string, string>();
            // A short row gives "" for its missing cells.
            for (int c = 0; c < columns.Count; c++)
            {
                row[columns[c]] = c < cells.Count ? cells[c] : "";
            }
            table._rows.Add(new CSVDataObject(row));
        }
        return table;
    }

    private static List<string> SplitLine(string line)
    {
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
            {
                cell.Append('"');
                i++;
            }
            else if (c == '"')
            {
                quoted = !quoted;
            }
            else if (c == ',' && !quoted)
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else
            {
                cell.Append(c);
            }
        }
        cells.Add(cell.ToString());
        return cells;
    }

    /// <summary>
    /// Yields the rows as CSVDataObject, in file order.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        return _rows.GetEnumerator();
    }

    public override string ToString()
    {
        return "CSVTable " + _name + " (" + _rows.Count + " rows)";
    }
}

/// <summary>
/// One row of a CSVTable; row["column"] is the cell text.
/// </summary>
public class CSVDataObject
{
    private Dictionary<string, string> _cells;

    public CSVDataObject(Dictionary<string, string> cells)
    {
        _cells = cells;
    }

    public string this[string column]
    {
        get { return _cells[column]; }
    }
}
