/*
 * Main menu panel. Without a saved nickname it redirects to the nickname screen. Otherwise it
 * registers the user with the leaderboard, greets them by nickname and hooks up its three buttons.
 * Play closes this panel, and once the close animation finishes it reloads the game and waits for
 * GameStart before switching to the gameplay panel.
 */
using UnityEngine;

public class MainScreen : UIPanel {

    public tk2dUIItem btnPlay;
    public tk2dUIItem btnBuyPremium;
    public tk2dUIItem btnScore;
    public tk2dTextMesh txtUserName;
    
    bool isPlaying = false;
    public override void Open()
    {
        // Returning early skips base.Open and all button wiring.
        if(!PlayerPrefs.HasKey(GameSettings.PP_NICK_KEY))
        {
            UIController.Instance.ChangePanel(HTSequenceId.NickScreen);
            return;
        }
        LeaderBoardController.Instance.RegisterNewUser(delegate(bool success)
        {
            Debug.Log("Registered User");
        });
        txtUserName.text = string.Format("Hi, {0}", PlayerPrefs.GetString(GameSettings.PP_NICK_KEY,string.Empty));       
        btnPlay.OnClick += HandleBtnPlayOnClick;
        btnScore.OnClick += HandleBtnScoreClick;
        btnBuyPremium.OnClick += HandleBtnBuyPremiumClick;

        base.Open();
    }

    private void HandleBtnPlayOnClick()
    {
        isPlaying = true;
        // ClosePanel leaves the current panel id unchanged, so play continues in OnCloseComplete.
        UIController.Instance.ClosePanel(HTSequenceId.MainMenuScreen);
    }

    private void HandleBtnScoreClick()
    {
        UIController.Instance.ChangePanel(HTSequenceId.ScoreScreen);
    }

    private void HandleBtnBuyPremiumClick()
    {
        UIController.Instance.ChangePanel(HTSequenceId.PremiumScreen);
    }

    protected override void OnCloseComplete()
    {
        if(isPlaying)
        {
            isPlaying = false;
            // The listener is one-shot: HandleGameStart removes itself before changing panels, so
            // repeated plays don't stack handlers.
            NotificationCenter.AddListener(HandleGameStart, NotificationType.GameStart);
            SceneLoader.Instance.ReloadGame(delegate
            {
                
            });
        }
    }

    private void HandleGameStart(Notification note)
    {
        NotificationCenter.RemoveListener(HandleGameStart, NotificationType.GameStart);
        UIController.Instance.ChangePanel(HTSequenceId.GamePlayScreen);
    }

    public override void Close()
    {
        btnPlay.OnClick  -= HandleBtnPlayOnClick;
        btnBuyPremium.OnClick -= HandleBtnBuyPremiumClick;
        btnScore.OnClick -= HandleBtnScoreClick;
        base.Close();
    }
}
