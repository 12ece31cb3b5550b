/*
 * Each time this component is enabled, shows or hides language-specific scene objects according to
 * the static localLanguage. CH and EN hide objs and show their own list, while KR and KRKAKAO show
 * objs and hide objs_ch.
 */
using UnityEngine;

public class LocalSettings : MonoBehaviour
{
	public enum LOCAL
	{
		KR,
		EN,
		CH,
        KRKAKAO,
	}
    /// <summary>
    /// Read by ItemTable, MissionTable and Network to choose data files and device IDs.
    /// </summary>
    public static LOCAL localLanguage = LOCAL.CH;

	public System.Collections.Generic.List<GameObject> objs;
	public System.Collections.Generic.List<GameObject> objs_ch;
	public System.Collections.Generic.List<GameObject> objs_en;
    public System.Collections.Generic.List<GameObject> objs_krkakao;
	
	private void OnEnable()
	{
		if(localLanguage == LOCAL.CH)
		{
			foreach(GameObject obj in objs)
			{
				obj.SetActive(false);
			}
			foreach(GameObject obj in objs_ch)
			{
				obj.SetActive(true);
			}
		}
		else if(localLanguage == LOCAL.EN)
		{
			foreach(GameObject obj in objs)
			{
				obj.SetActive(false);
			}
			foreach(GameObject obj in objs_en)
			{
				obj.SetActive(true);
			}
		}
		else if(localLanguage == LOCAL.KR)
		{
			foreach(GameObject obj in objs)
			{
				obj.SetActive(true);
			}
			foreach(GameObject obj in objs_ch)
			{
				obj.SetActive(false);
			}
		}else if(localLanguage == LOCAL.KRKAKAO)
        {
            foreach(GameObject obj in objs)
			{
				obj.SetActive(true);
			}
			foreach(GameObject obj in objs_ch)
			{
				obj.SetActive(false);
			}
        }
	}
}
