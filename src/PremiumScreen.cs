/*
 * Premium panel that hooks its close, buy and restore buttons while open and unhooks them on
 * close. The close button returns to the main menu.
 */
using UnityEngine;

public class PremiumScreen : UIPanel {

    public tk2dUIItem btnClose;
    public tk2dUIItem btnBuy;
    public tk2dUIItem btnRestore;

    public override void Open()
    {
        btnClose.OnClick += HandleBtnCloseClick;
        btnBuy.OnClick += HandleBtnBuyClick;
        btnRestore.OnClick += HandleBtnRestoreClick;
        base.Open();
    }

    private void HandleBtnCloseClick()
    {
        UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
    }

    private void HandleBtnBuyClick()
    {
        
    }

    private void HandleBtnRestoreClick()
    {
        
    }

    public override void Close()
    {
        btnClose.OnClick -= HandleBtnCloseClick;
        btnBuy.OnClick -= HandleBtnBuyClick;
        btnRestore.OnClick -= HandleBtnRestoreClick;
        base.Close();
    }
}
