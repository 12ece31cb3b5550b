/*
 * Localized string table singleton. The first access to Dic loads a CSV resource, chosen by
 * LocalSettings.localLanguage, into a key-to-text map, and GetString replaces '@'-prefixed keys
 * with their text.
 */
using UnityEngine;
using System.Collections.Generic;

using DalleRix;

public class STable : SingletonWithCreate<STable, SingletonCreatorDontDestroy<STable>>
{
    Dictionary<string, string> dic;

    Dictionary<string, string> Dic
    {
        get
        {
            if (dic == null)
            {
                LoadTable();
            }

            return dic;
        }
    }

    void LoadTable()
    {
        dic = new Dictionary<string, string>();

        TextAsset tbl = null;
        if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
        {
            tbl = Resources.Load("txt/stable_ch") as TextAsset;
        }
        else if (LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
        {
            tbl = Resources.Load("txt/stable_en") as TextAsset;
        }
        else
        {
        	tbl = Resources.Load("txt/stable") as TextAsset;
        }
        
        string[,] grid = CSVReader.SplitCsvGrid(tbl.text);

    	// The grid is indexed [column, row]: column 0 holds the key and column 1 the text. Rows
    	// with an empty key are skipped, a literal backslash-n becomes a newline, and a repeated
    	// key makes Add throw.
    	for( int i=0; i < grid.GetLength(1); i++ )
    	{
    		if (string.IsNullOrEmpty(grid[0, i])) continue;

            string val = grid[1, i].Replace("\\n", "\n");
            dic.Add(grid[0, i], val);
		}
    }

    public static string GetString(string key)
    {
        // Text without a leading '@', and any unknown key, comes back unchanged; '@title' looks up
        // 'title'.
        if (string.IsNullOrEmpty(key) || key[0] != '@')
        {
            return key;
        }

        STable table = STable.instance;
        Dictionary<string, string> dic = table.Dic;

        string rt;
        if (!dic.TryGetValue(key.Substring(1), out rt))
        {
            return key;
        }

        return rt;
    }
}
