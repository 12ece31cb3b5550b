/*
 * Shows the level-up dialog with the new level (stored level + 1). It chooses its buttons from
 * rankUp, which the game-over or ranking-up dialog sets before opening it. Every exit returns to
 * the main menu, except Boast, which opens the boast dialog typed as a level-up.
 */
using DalleRix;
using UnityEngine;

public class GameOverLevelUp : MonoBehaviour
{
    public bool rankUp;

    public GameObject boastDlg;

    private GameObject btnEnd;

    private GameObject btnBoast;

    private GameObject btnEndMiddle;

    private Numbers level;

    private void Awake()
    {
        btnEnd = base.transform.FindChild("BtnGameoverEnd").gameObject;
        btnBoast = base.transform.FindChild("BtnGameoverBoast").gameObject;
        btnEndMiddle = base.transform.FindChild("BtnGameoverEndMiddle").gameObject;
        level = base.transform.FindChild("LevelScore").GetComponent<Numbers>();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnDialogShow()
    {
        // When a ranking-up is also shown, only the middle End button appears; otherwise End and
        // Boast appear side by side.
        btnEnd.SetActive(!rankUp);
        btnBoast.SetActive(!rankUp);
        btnEndMiddle.SetActive(rankUp);
        level.SetNumberImmediately(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.level + 1);
    }

    private void BtnGameoverEnd_Pressed()
    {
        LoadingGUI.StartLoad("MainMenu");
    }

    private void BtnGameoverEndMiddle_Pressed()
    {
        LoadingGUI.StartLoad("MainMenu");
    }

    private void BtnGameoverBoast_Pressed()
    {
        GameOverBoast gameOverBoast = boastDlg.GetComponent<GameOverBoast>();
        gameOverBoast.SetType(MsgType.BoastLevelUp);
        Dialog.DoModal(boastDlg);
    }
}
