/*
 * Pause panel that freezes time when it opens. Resume returns to the gameplay panel and restores
 * normal time only after that panel finishes opening. Quit restores time, unloads the game and
 * goes to the main menu.
 */
using UnityEngine;

public class PauseScreen : UIPanel {

    public tk2dUIItem btnQuit;
    public tk2dUIItem btnResume;

    public override void Open()
    {
        Time.timeScale = 0;        
        btnQuit.OnClick += HandleBtnQuitClick;
        btnResume.OnClick += HandleBtnResumeClick;
        base.Open();
    }

    private void HandleBtnResumeClick()
    {
        UIController.Instance.ChangePanel(HTSequenceId.GamePlayScreen,null,()=>
        {
            Time.timeScale = 1f; 
            
        });
    }

    private void HandleBtnQuitClick()
    {
        // Time is restored before leaving, so the menu and later runs are not left frozen.
        Time.timeScale = 1;
        SceneLoader.Instance.UnLoadGame();
        UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
    }

    public override void Close()
    {
        btnQuit.OnClick -= HandleBtnQuitClick;
        btnResume.OnClick -= HandleBtnResumeClick;
        base.Close();
    }
}
