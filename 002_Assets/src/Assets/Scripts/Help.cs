/*
 * A paged help dialog: imgs holds the pages, cur is the index of the shown page, and for some
 * optionName values each page starts a narration clip. Update shows the first page on the first
 * frame and treats Escape as close. Help_Pressed advances with Next; past the last page, Next
 * stops the last clip, closes the dialog and gives the board back its pause button. While the
 * dialog is open, Start turns on the board's backEffect and hides pauseBtn. The toggle writes the
 * inverse of its state to the game option named by optionName.
 */
using UnityEngine;

/* 
 *	도움말 다이얼로그 스크립트
 */

public class Help : ScriptBase 
{
	/// <summary>
	/// Cached on the first read of instance through a scene search. When no Help object exists, the
	/// getter logs, returns null and searches again on the next read.
	/// </summary>
	private static Help s_instance = null;
	public static Help instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof(Help) ) as Help;
				if( null == s_instance )
				{
					Logger.Log("Fail to get Manager Instance");
				}
			}
			return s_instance;
		}
	}

	private Help()
	{
	}

	public GameObject[] imgs;
	public ToggleButton toggleNoViewAgain;

	/// <summary>
	/// Starts far past any page index, so the first Update sees cur &gt;= imgs.Length and calls
	/// SetClip(0) to show page one.
	/// </summary>
	public int cur = 10000;

	/// <summary>
	/// Selects the narration set: "Help_Game", "HelpLobby" and "HelpPetHome" play clips per page,
	/// and any other value plays none.
	/// </summary>
	public string optionName = string.Empty;

	void Start()
	{
		if (Board.instance != null){
			Board.instance.backEffect.SetActive(true);
			Board.instance.pauseBtn.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// With an empty imgs, SetClip(0) returns without changing cur, so this check keeps passing
		// and the call repeats every frame with no effect.
		if (cur >= imgs.Length)
			SetClip(0);

		if( Input.GetKeyDown( KeyCode.Escape ))
		{
			onClose();
		}
	}

	/// <summary>
	/// Activates only page id and deactivates the rest. Ids at or past imgs.Length are ignored and
	/// leave cur unchanged.
	/// </summary>
	void SetClip(int id)
	{
		if (id >= imgs.Length)
			return;

		for(int i = 0; i < imgs.Length; i++)
		{
            bool bShow = i == id;
            imgs[i].SetActive(bShow);
			
			// For the shown page, the matching clip plays and the clips of earlier pages in the
			// same set are stopped. For example, page index 2 of Help_Game plays Txt_Tutorial_03
			// and stops 02 and 01. Only DALNOTIA has a third lobby clip, and pages without a
			// branch start nothing.
			if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA )
			{
				if( optionName == "Help_Game" )
			    {
				    if( bShow == true && i == 0 )
					    Sounds.instance.Play("Txt_Tutorial_01");
				    else if( bShow == true && i == 1 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_02");
					    Sounds.instance.Stop("Txt_Tutorial_01");
				    }	
				    else if( bShow == true && i == 2 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_03");
					    Sounds.instance.Stop("Txt_Tutorial_02");
					    Sounds.instance.Stop("Txt_Tutorial_01");
				    }
				    else if( bShow == true && i == 3)
				    {
					    Sounds.instance.Play("Txt_Tutorial_04");
					    Sounds.instance.Stop("Txt_Tutorial_03");
					    Sounds.instance.Stop("Txt_Tutorial_02");
					    Sounds.instance.Stop("Txt_Tutorial_01");
				    }
			    }
			    else if( optionName == "HelpLobby" )
			    {
				    if( bShow == true && i == 0 )
					    Sounds.instance.Play("Txt_Tutorial_Lobby_01");
				    else if( bShow == true && i == 1 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_Lobby_02");
					    Sounds.instance.Stop("Txt_Tutorial_Lobby_01");
				    }	
				    else if( bShow == true && i == 2 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_Lobby_03");
					    Sounds.instance.Stop("Txt_Tutorial_Lobby_02");
					    Sounds.instance.Stop("Txt_Tutorial_Lobby_01");
				    }
			    }
			    else if( optionName == "HelpPetHome" )
			    {
				    if( bShow == true && i == 0 )
					    Sounds.instance.Play("Txt_Tutorial_PetHome_01");
				    else if( bShow == true && i == 1 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_PetHome_02");
					    Sounds.instance.Stop("Txt_Tutorial_PetHome_01");
				    }	
				    else if( bShow == true && i == 2 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_PetHome_03");
					    Sounds.instance.Stop("Txt_Tutorial_PetHome_02");
					    Sounds.instance.Stop("Txt_Tutorial_PetHome_01");
				    }
			    }
		    }
			else if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA )
			{
				if( optionName == "Help_Game" )
			    {
				    if( bShow == true && i == 0 )
					    Sounds.instance.Play("Txt_Tutorial_01");
				    else if( bShow == true && i == 1 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_02");
					    Sounds.instance.Stop("Txt_Tutorial_01");
				    }	
				    else if( bShow == true && i == 2 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_03");
					    Sounds.instance.Stop("Txt_Tutorial_02");
					    Sounds.instance.Stop("Txt_Tutorial_01");
				    }
				    else if( bShow == true && i == 3)
				    {
					    Sounds.instance.Play("Txt_Tutorial_04");
					    Sounds.instance.Stop("Txt_Tutorial_03");
					    Sounds.instance.Stop("Txt_Tutorial_02");
					    Sounds.instance.Stop("Txt_Tutorial_01");
				    }
			    }
			    else if( optionName == "HelpLobby" )
			    {
				    if( bShow == true && i == 0 )
					    Sounds.instance.Play("Txt_Tutorial_Lobby_01");
				    else if( bShow == true && i == 1 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_Lobby_02");
					    Sounds.instance.Stop("Txt_Tutorial_Lobby_01");
				    }	
			    }
			    else if( optionName == "HelpPetHome" )
			    {
				    if( bShow == true && i == 0 )
					    Sounds.instance.Play("Txt_Tutorial_PetHome_01");
				    else if( bShow == true && i == 1 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_PetHome_02");
					    Sounds.instance.Stop("Txt_Tutorial_PetHome_01");
				    }	
				    else if( bShow == true && i == 2 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_PetHome_03");
					    Sounds.instance.Stop("Txt_Tutorial_PetHome_02");
					    Sounds.instance.Stop("Txt_Tutorial_PetHome_01");
				    }
			    }
			}
			else
			{
				if( optionName == "Help_Game" )
			    {
				    if( bShow == true && i == 0 )
					    Sounds.instance.Play("Txt_Tutorial_01");
				    else if( bShow == true && i == 1 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_02");
					    Sounds.instance.Stop("Txt_Tutorial_01");
				    }	
				    else if( bShow == true && i == 2 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_03");
					    Sounds.instance.Stop("Txt_Tutorial_02");
					    Sounds.instance.Stop("Txt_Tutorial_01");
				    }
				    else if( bShow == true && i == 3)
				    {
					    Sounds.instance.Play("Txt_Tutorial_04");
					    Sounds.instance.Stop("Txt_Tutorial_03");
					    Sounds.instance.Stop("Txt_Tutorial_02");
					    Sounds.instance.Stop("Txt_Tutorial_01");
				    }
			    }
			    else if( optionName == "HelpLobby" )
			    {
				    if( bShow == true && i == 0 )
					    Sounds.instance.Play("Txt_Tutorial_Lobby_01");
				    else if( bShow == true && i == 1 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_Lobby_02");
					    Sounds.instance.Stop("Txt_Tutorial_Lobby_01");
				    }	
			    }
			    else if( optionName == "HelpPetHome" )
			    {
				    if( bShow == true && i == 0 )
					    Sounds.instance.Play("Txt_Tutorial_PetHome_01");
				    else if( bShow == true && i == 1 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_PetHome_02");
					    Sounds.instance.Stop("Txt_Tutorial_PetHome_01");
				    }	
				    else if( bShow == true && i == 2 )
				    {
					    Sounds.instance.Play("Txt_Tutorial_PetHome_03");
					    Sounds.instance.Stop("Txt_Tutorial_PetHome_02");
					    Sounds.instance.Stop("Txt_Tutorial_PetHome_01");
				    }
			    }
			}
        }
		// Recorded only for ids that passed the range check, and Next advances from this value.
		cur = id;
	}

	/// <summary>
	/// Example with four pages: cur 2 becomes 3 and shows the last page. From 3 it becomes 4, which
	/// is past the end, so the dialog closes instead.
	/// </summary>
	void Next()
	{
		cur = cur + 1;
		if (cur >= imgs.Length)
		{
			//Close Dialog
			if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA )
			{
				// Stops the clip of the set's last narrated page. The lobby clip differs by
				// platform, matching SetClip: Lobby_03 on DALNOTIA and Lobby_02 elsewhere.
				if( optionName == "Help_Game" )
				{
					Sounds.instance.Stop("Txt_Tutorial_04");
				}
				else if( optionName == "HelpLobby" )
				{
					Sounds.instance.Stop("Txt_Tutorial_Lobby_03");
				}
				else if( optionName == "HelpPetHome" )
				{
					Sounds.instance.Stop("Txt_Tutorial_PetHome_03");
				}
			}
			else if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA )
			{
				if( optionName == "Help_Game" )
				{
					Sounds.instance.Stop("Txt_Tutorial_04");
				}
				else if( optionName == "HelpLobby" )
				{
					Sounds.instance.Stop("Txt_Tutorial_Lobby_02");
				}
				else if( optionName == "HelpPetHome" )
				{
					Sounds.instance.Stop("Txt_Tutorial_PetHome_03");
				}
			}
			else
			{
				if( optionName == "Help_Game" )
				{
					Sounds.instance.Stop("Txt_Tutorial_04");
				}
				else if( optionName == "HelpLobby" )
				{
					Sounds.instance.Stop("Txt_Tutorial_Lobby_02");
				}
				else if( optionName == "HelpPetHome" )
				{
					Sounds.instance.Stop("Txt_Tutorial_PetHome_03");
				}
			}
			

			// Undoes Start's board changes after closing. The null check lets the dialog close
			// where no Board exists.
			Dialog.Close(gameObject);
			if (Board.instance != null){
				Board.instance.backEffect.SetActive(false);
				Board.instance.pauseBtn.SetActive(true);
			}
			return;
		}
		SetClip(cur);
	}
	
	void OnDialogShow()
	{
	}

	void Help_Pressed()
	{
		Next();
	}

	void NoViewAgain_Pressed()
	{
		// Flips the toggle first, then stores the option as the opposite of the new state, so a
		// checked no-view-again box saves false.
		toggleNoViewAgain.State = !toggleNoViewAgain.State;
		
		GameManager.instance.SetOption( optionName, !toggleNoViewAgain.State );
	}

	void onClose()
	{
		// Jumping to the last page first makes Next take its close branch. Escape therefore stops
		// the last narration clip and closes the dialog, just like finishing the final page.
		SetClip(imgs.Length - 1);
		Next();
	}
}
