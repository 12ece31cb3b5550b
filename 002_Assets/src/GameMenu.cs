/*
 * Drives the in-game pause dialog. Escape and the resume button both resume the board and close
 * the dialog. The help button closes this dialog before opening the help dialog modally. The
 * report button joins every ball's text into one error report.
 */
using UnityEngine;

public class GameMenu : ScriptBase
{
    public GameObject helpDlg;

    Link<Transform> debugMode = new Link<Transform>("DebugMode");

    void Start()
    {
        Show(debugMode, false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BtnResume_Pressed();
        }
        // This runs every frame, so anything that shows the debug child is undone by the next
        // Update.
        Show(debugMode, false);
    }

    void BtnLobby_Pressed()
    {
        LoadingGUI.StartLoad("MainMenu");
    }

    void BtnResume_Pressed()
    {
        Board.instance.Resume();
        Dialog.Close(gameObject);
    }

    void BtnHelp_Pressed()
    {
        Dialog.Close(gameObject);
        Dialog.DoModal(helpDlg);
    }

    void ReportBallState_Pressed()
    {
        var builder = new System.Text.StringBuilder();
        Board.instance.Grid.ForEachBalls((ball) => builder.AppendLine(ball.ToString()));

        Device.instance.ReportError("ReportBallState_Pressed", builder.ToString(), "DEBUGMODE");
    }
}
