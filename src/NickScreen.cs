/*
 * Nickname entry panel. It opens the on-screen keyboard, mirrors the typed text cut to 10
 * characters each frame, and shows Done only for non-empty input. Done saves the nickname plus a
 * second key and returns to the main menu.
 */
using UnityEngine;
public class NickScreen : UIPanel {

    TouchScreenKeyboard keyboard;
    const int maxChars = 10;
    
    public tk2dTextMesh txtNickInput;
    public tk2dUIItem btnDone;    
    public tk2dUIItem btninput;    

    string inputStr = string.Empty;


    public override void Open()
    {
        btnDone.OnClick += HandleBtnDoneClick;
        btninput.OnClick += HandleBtnInputClick;
        base.Open();
        keyboard = TouchScreenKeyboard.Open(string.Empty);
    }

    private void HandleBtnInputClick()
    {
        keyboard = TouchScreenKeyboard.Open(string.Empty);
    }

    private void HandleBtnDoneClick()
    {
        PlayerPrefs.SetString(GameSettings.PP_NICK_KEY, inputStr);

        PlayerPrefs.SetString(GameSettings.PP_UnregisteredUser,string.Empty);

        UIController.Instance.ChangePanel(HTSequenceId.MainMenuScreen);
    }

    public override void Close()
    {
        btnDone.OnClick -= HandleBtnDoneClick;
        btninput.OnClick -= HandleBtnInputClick;
        base.Close();
    }

    void Update()
    {
        if (keyboard != null)
        {
            // Mathf.Min keeps Substring in range for short input; 14 typed characters keep only
            // the first 10.
            inputStr = keyboard.text.Substring(0,Mathf.Min(keyboard.text.Length,maxChars));
            txtNickInput.text = keyboard.text;
        }

        txtNickInput.text = inputStr;
        btnDone.gameObject.SetActive(!string.IsNullOrEmpty(inputStr));
    }
}
