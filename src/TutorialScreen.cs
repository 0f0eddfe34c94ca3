/*
 * Tutorial panel whose close button restores normal time, which GameScreen freezes when it opens
 * this panel on first play, and returns to the gameplay panel.
 */
using UnityEngine;

public class TutorialScreen : UIPanel
{
    public tk2dUIItem btnClose;
    public tk2dTextMesh tutorialText;
    private void Awake()
    {
        
    }

    public override void Open()
    {
        base.Open();
        btnClose.OnClick += HandleBtnCloseClick;
    }

    private void HandleBtnCloseClick()
    {
        Time.timeScale = 1f;
        UIController.Instance.ChangePanel(HTSequenceId.GamePlayScreen);
    }

    public override void Close()
    {
       base.Close();
        btnClose.OnClick -= HandleBtnCloseClick;
    }
}
