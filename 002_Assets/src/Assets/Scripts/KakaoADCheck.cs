/*
 * Keeps an expiry date per ID in PlayerPrefs under one key, stored as id,date pairs joined by '/'.
 * loadKakaoCheckData fills the in-memory dictionary, and ableKakaoAD returns false while an ID's
 * date is still ahead. sendKakaoAD sets the date 30 days ahead and saves every entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class KakaoADCheck
{
	private static string KakaoADCheckTag = "kakaoADChecker";
	
	private static Dictionary<string, string> kakaoadDictionary = new Dictionary<string, string>();
	
	public static void loadKakaoCheckData()
	{
		string sendValue = PlayerPrefs.GetString(KakaoADCheckTag);
		
		if(!string.IsNullOrEmpty(sendValue))
		{
			string[] data =  sendValue.Split('/');
			foreach(string sData in data)
			{
				string[] saveData = sData.Split(',');
				// Dictionary.Add throws on a repeated ID, so this expects an empty dictionary and
				// a stored string with each ID only once.
				kakaoadDictionary.Add(saveData[0], saveData[1]);	
			}
		}
	}
	
	public static bool ableKakaoAD(string kakaoID)
	{
		if(kakaoadDictionary.ContainsKey(kakaoID))
		{
			string tempdate = kakaoadDictionary[kakaoID];
			
			DateTime checkTime = DateTime.Parse(tempdate);
			// The saved value is a date only and parses to midnight, so an ID stays blocked until
			// that date begins.
			if(checkTime>= System.DateTime.UtcNow)
				return false;
		}
		
		return true;
	}
	
	public static void sendKakaoAD(string kakaoID)
	{
		string timeKey = (System.DateTime.UtcNow.AddDays(30).ToString("yyyy-MM-dd"));
		
		if(kakaoadDictionary.ContainsKey(kakaoID))
		{
			kakaoadDictionary[kakaoID] = timeKey;	
		}else
		{
			kakaoadDictionary.Add(kakaoID, timeKey);
		}

		processSaveData();
	}
	
	
	private static void processSaveData()
	{
		string text = string.Empty;
		
		foreach(KeyValuePair<string, string> kvp in kakaoadDictionary)
		{
			if(text.Length > 0)
				text+="/";
			text+=string.Format("{0},{1}", kvp.Key,kvp.Value);
		}
		
		PlayerPrefs.SetString(KakaoADCheckTag, text);
		PlayerPrefs.Save();
	}
}
