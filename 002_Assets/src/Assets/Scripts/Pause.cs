/*
 * Switches between the pause and replay buttons as the Board's pause state changes. A press or
 * Escape opens the game menu modally, and replay closes it.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
	public GameObject gameMenu;
	GameObject pause;
	GameObject replay;

	// Use this for initialization
	void Start()
	{
		Board.instance.OnStateChanged += OnBoardStateChanged;

		for ( int i = 0 ; i < transform.childCount ; ++i )
		{
			Transform child = transform.GetChild( i );

			// A child with "Pause" in its name becomes the pause button. Every other child
			// overwrites replay, so the last one wins.
			if ( child.name.Contains( "Pause" ) )
				pause = child.gameObject;
			else
				replay = child.gameObject;
		}

		// Matches the buttons to the current state right away, instead of waiting for a change
		// event.
		OnBoardStateChanged( Board.instance.paused );
	}

	// Update is called once per frame
	void Update()
	{
		if ( Input.GetKeyDown( KeyCode.Escape ) && gameMenu.activeInHierarchy == false )
		{
			Btn_Pause_Pressed();
		}
	}

	void Btn_Pause_Pressed()
	{
		Dialog.DoModal( gameMenu );
	}

	void Btn_Replay_Pressed()
	{
		Dialog.Close( gameMenu );
	}

	void OnBoardStateChanged( bool paused )
	{
		if ( paused )
		{
			pause.SetActive( false );
			replay.SetActive( true );
		}
		else
		{
			pause.SetActive( true );
			replay.SetActive( false );
		}
	}
}
