using UnityEngine;

/* 
 *	스테이지 10개마다 스페셜 리포트 계산 다이얼로그 스크립트
 */

public class StageClear : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void D_Btn_GameoverEnd_Pressed()
	{
		// In story mode, a stage of 8 or more ends the story and loads StoryEnd. Every other case
		// returns to the main menu.
		if( GameManager.instance.gamemode == GameManager.GameMode.StoryMode && Board.instance.stage >= 8 )//Stage 10 Finished.
		{
			// set story ending
			GameManager.instance.storySuccess = 1;
			GameManager.instance.SetStorymodeSuccess();
			LoadingGUI.StartLoad( "StoryEnd" );
		}
		else
		{
			LoadingGUI.StartLoad( "MainMenu" );
		}
	}

	void D_Btn_GameoverNextStage_Pressed()
	{
		// The stage is raised before Init so the board restarts on the next stage.
		Board.instance.stage = Board.instance.stage + 1;
		Board.instance.Init();

		Dialog.Close( gameObject );
	}
}
