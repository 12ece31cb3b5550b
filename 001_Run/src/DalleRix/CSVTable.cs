/*
 * Builds a list of typed records from CSV text. Each kept grid row becomes a new T whose Set pulls
 * cells in column order from a CSVLineReader.
 */
using System.Collections.Generic;
using System.Resources;


namespace DalleRix
{
	// CSV 파일을 데이터 구조로 파싱하는 템플릿.
	public class CSVTable<T>	where T : CSVTableData, new()
	{
        // 데이터 보관.
        List<T> datas;


        public List<T> Datas
        {
            get
            {
                return datas;
            }
        }


		public CSVTable(string csvText) {
			ReadDatas(csvText, true);
		}

		public CSVTable(string csvText, bool withHeaders) {
			ReadDatas(csvText, withHeaders);
		}

		void ReadDatas(string csvText, bool withHeaders) {

			// 그리드 만들기.
			string[,] grid = CSVReader.SplitCsvGrid(csvText);

			datas = new List<T>(grid.GetLength(1));
			// Row 0 is skipped as a header when withHeaders is true. Rows with a null or empty
			// first cell, such as blank lines and the grid's extra last row, are dropped, so Get's
			// index counts kept rows, not file lines.
			for (int i = withHeaders ? 1 : 0; i < grid.GetLength(1); ++i) {
				if (string.IsNullOrEmpty(grid[0, i])) continue;

				T data = new T();
				data.Set(new CSVLineReader(grid, i));
				datas.Add(data);
			}
		}
	

		public T Get(int line) {
			return datas[line];
		}
	}
	
	
	// CSV 파일에 대한 인터페이스.
	public abstract class CSVTableData {
		public abstract void Set(CSVLineReader reader);

		/// <summary>
		/// Empty or missing cells become 0; any other text that isn't a valid integer makes
		/// int.Parse throw.
		/// </summary>
		protected static int ParseInt(string text) {
			return string.IsNullOrEmpty(text) ? 0 : int.Parse(text);
		}

		protected static float ParseFloat(string text) {
			return string.IsNullOrEmpty(text) ? 0 : float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Empty text, or trimmed text that TryParse can't match, yields defaultValue instead of
		/// throwing.
		/// </summary>
		protected static E ParseEnum<E>(string text, E defaultValue) where E : struct {
			E value;
			if (string.IsNullOrEmpty(text) || !System.Enum.TryParse<E>(text.Trim(), out value))
				return defaultValue;
			return value;
		}
	}
	
	

}
