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

			int nRow = grid.GetLength(1);

			datas = new List<T>(nRow);
			for (int i = withHeaders ? 1 : 0; i < grid.GetLength(1); ++i) {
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
	public interface CSVTableData {
		void Set(CSVLineReader reader);
	}
	
	

}
