/*
 * Parses rows of a pet animation CSV into PetAnimationData records and serves them through a
 * lazily built static table. The first read of PetAnimationTable.table picks a text asset by the
 * local language, parses it once and caches it in _table for later reads.
 */
using System.Collections.Generic;
using UnityEngine;
using DalleRix;


public class PetAnimationData : CSVTableData
{
	public PetBase.eState state;
	public string anim;
	public string sound;
	public int soundnum;
	public string effect;
	public string effectPos;
	public string balloonPos;

	public float durationMin;
	public float durationMax;

	public List<string> texList = new List<string>();
	public List<float> timeList = new List<float>();

	public List<string> speechList = new List<string>();

	public override void Set(CSVLineReader reader)
	{
		state = ParseEnum<PetBase.eState>(reader.Next(), PetBase.eState.None);
		anim = reader.Next();
		sound = reader.Next();
		soundnum = (ParseInt(reader.Next()));
		// Durations are read before effect, effectPos and balloonPos, so the column order differs
		// from the field order.
		durationMin = ParseFloat(reader.Next());
		durationMax = ParseFloat(reader.Next());
		effect = reader.Next();
		effectPos = reader.Next();
		balloonPos = reader.Next();

		// All three texture/duration pairs are read even when a texture is blank, so the reader
		// stays aligned; a blank texture drops its duration too, which keeps texList[i] paired
		// with timeList[i].
		for (int i = 0; i < 3; ++i)
		{
			string texture = reader.Next();
			float dura = ParseFloat(reader.Next());
			if (string.IsNullOrEmpty(texture))
				continue;
			texList.Add(texture);
			timeList.Add(dura);
		}

		// Eleven speech cells are always consumed; blanks are skipped, so speechList holds 0 to 11
		// entries with no gaps.
		for (int i = 0; i < 11; ++i)
		{
			string speech = reader.Next();
			if (string.IsNullOrEmpty(speech))
				continue;
			speechList.Add(speech);
		}
	}
}

public class PetAnimationTable
{
	public static CSVTable<PetAnimationData> _table;
	public static CSVTable<PetAnimationData> table
	{
		get
		{
			if (_table == null)
			{
				TextAsset textAsset = null;
				// CH and EN get suffixed files; every other language falls back to the unsuffixed
				// asset.
				if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
				{
					textAsset = Resources.Load("txt/petanimation_ch") as TextAsset;
				}

				else if( LocalSettings.localLanguage == LocalSettings.LOCAL.EN )
				{
					textAsset = Resources.Load("txt/petanimation_en") as TextAsset;
				}

				else
				{
					textAsset = Resources.Load("txt/petanimation") as TextAsset;
				}

				Load(textAsset.text);
			}
			return _table;
		}
	}

	static void Load(string csvText)
	{
		_table = new CSVTable<PetAnimationData>(csvText, true);
	}
}
