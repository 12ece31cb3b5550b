/*
 * Turns CSV text into a column-by-row string grid and hands out one row's cells in order.
 * SplitCsvGrid splits the text on newlines and parses each line with SplitCsvLine twice, once to
 * size the grid and once to fill it. CSVLineReader then walks a filled grid left to right along a
 * single row.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace DalleRix
{
	public class CSVReader
	{

		public static void DebugOutputGrid( string[,] grid )
		{
			string textOutput = "";
			for ( int y = 0; y < grid.GetUpperBound(1); y++ ) {
				for ( int x = 0; x < grid.GetUpperBound(0); x++ ) {
					textOutput += grid[x,y];
					textOutput += "|";
				}
				textOutput += "\n";
			}
		}

		public static string[,] SplitCsvGrid( string csvText )
		{
			string[] lines = csvText.Split( '\n' );
			
			// find number of colum
			int columnCount = 0;
			for ( int i = 0; i < lines.Length; i++ )
			{
				string[] row = SplitCsvLine( lines[i] );
				columnCount = columnCount > row.Length ? columnCount : row.Length;
			}
			
			// Creates a new 2D string grid to output to.
			string[,] outputGrid = new string[ columnCount + 1, lines.Length + 1 ];
			// The grid is indexed [column, row] and is one larger than needed in both directions.
			// Its last column and last row, and any cell a short row doesn't reach, stay null.
			for ( int i = 0; i < lines.Length; i++ )
			{
				string[] row = SplitCsvLine( lines[i] );
				for ( int j = 0; j < row.Length; j++ )
				{
					outputGrid[j,i] = row[j];
					
					// Replace "" with ".
					outputGrid[j,i] = outputGrid[j,i].Replace("\"\"", "\"");
				}
			}
			
			return outputGrid;
		}
		
		
		public static string[] SplitCsvLine(string line)
		{
			// With ExplicitCapture only the named group x captures, so Groups[1] is x. That is an
			// empty field (lookahead at a comma), a quoted field without its outer quotes, or an
			// unquoted run that excludes '\r'.
			return (from System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line, @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)", RegexOptions.ExplicitCapture) select m.Groups[1].Value).ToArray();
		}
	}
	
	public class CSVLineReader
	{
		int line;
		int col = 0;
		string[,] grid;
		
		public CSVLineReader (string[,] grid, int line)
		{
			this.grid = grid;
			this.line = line;
		}
		
		public string Next()
		{
			// Past the last column it returns an empty string, but cells inside the grid that the
			// row never filled come back as null.
			if (col >= grid.GetLength(0))
			{
				return string.Empty;
			}
			return grid [col++, line];
		}
	}
}
