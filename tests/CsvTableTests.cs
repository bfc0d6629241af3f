/*
 * Feeds a small CSV to CSVTable.CreateTable with each line ending and walks it with the
 * non-generic enumerator. It checks that the header names the columns and that blank lines are
 * skipped. It also checks that quoted cells keep their commas and doubled quotes, and that short
 * rows get empty strings for missing cells.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class CsvTableTests
    {
        [Theory]
        [InlineData("\n")]
        [InlineData("\r\n")]
        public void ReadsRowsInOrderWithQuotedCells(string lineEnd)
        {
            // The trailing empty entry makes the text end with a line ending, so there is a blank
            // line in the middle and one at the end, and neither may become a row.
            string text = string.Join(lineEnd, new[]
            {
                "Key,English,Note",
                "Hello,\"Hi, there\",plain",
                "",
                "Quote,\"Say \"\"yes\"\"\",",
                "Short,only",
                "",
            });
            CSVTable table = CSVTable.CreateTable("Localization", text);

            List<CSVDataObject> rows = new List<CSVDataObject>();
            IEnumerator e = table.GetEnumerator();
            while (e.MoveNext())
            {
                rows.Add((CSVDataObject)e.Current);
            }

            // Three rows remain once the header and both blank lines are left out.
            Assert.Equal(3, rows.Count);
            Assert.Equal("Hello", rows[0]["Key"]);
            Assert.Equal("Hi, there", rows[0]["English"]);
            Assert.Equal("plain", rows[0]["Note"]);
            Assert.Equal("Say \"yes\"", rows[1]["English"]);
            Assert.Equal("", rows[1]["Note"]);
            Assert.Equal("only", rows[2]["English"]);
            Assert.Equal("", rows[2]["Note"]);
            // The table's text names the table and its row count.
            Assert.Contains("Localization", table.ToString());
            Assert.Contains("3", table.ToString());
        }
    }
}
