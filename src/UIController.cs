using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI Controller process all the changes within the game scene,
/// e.g. handling HTSequences.
/// </summary>
public class UIController : MonoBehaviour
{
    /// <summary>
    /// Reference to the HTSequence class
    /// </summary>
    public HTSequence htSequence;

    /// <summary>
    /// Reference to the current UIController in the scene
    /// </summary>
    private static UIController instance;

    /// <summary>
    /// Array of UI panels within the game scene
    /// </summary>
    public UIPanel[] panels;

    /// <summary>
    /// Id of the current active Panel in the game
    /// </summary>
    public HTSequenceId currentPanelId;

    /// <summary>
    /// Dictionary of all the panels that exists in the game.
    /// using HTSequenceId as key and the UIPanel as value.
    /// </summary>
    private readonly Dictionary<HTSequenceId, UIPanel> panelDictionary = new Dictionary<HTSequenceId, UIPanel>();

    /// <summary>
    /// Gets the current instance of the UIController
    /// </summary>
    public static UIController Instance
    {
        // Finds the controller in the scene the first time it is asked for, before its Awake has
        // run.
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<UIController>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Awake method wakes the UIController up
    /// by setting the current instance of the UIController in the scene
    /// </summary>
    private void Awake()
    {
        // Only the first controller is kept; a second copy removes just its own component.
        if(instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Sets variable and HTSequential components upon the start of the scene,
    /// Opens active panel if the an active panel id is provided.
    /// </summary>
    private void Start()
    {
        // Panels are turned on first so each one's Awake runs before the sequences and dictionary
        // are built.
        foreach(var item in panels)
        {
            item.gameObject.SetActive(true);
        }

        htSequence.PopulateSequenceDictionary();
        foreach(var panel in panels)
        {
            // Throws on a duplicate panelId; every id that gets opened needs a panel here.
            panelDictionary.Add(panel.panelId,panel);
            panel.gameObject.SetActive(false);
        }

        OpenStartingPanel();
    }

    /// <summary>
    /// Opens the last active panel or the initial panel,
    /// specified by its panel id
    /// </summary>
    public void OpenStartingPanel()
    {
        panelDictionary[currentPanelId].Open();
    }

    /// <summary>
    /// Closes the active panel and opens the new panel,
    /// specified by its ID
    /// </summary>
    /// <param name="panelId">The id of the new panel to open</param>
    public void ChangePanel(HTSequenceId panelId)
    {
        ChangePanel(panelId, null);
    }

    public void ChangePanel(HTSequenceId panelId, object data)
    {
        ChangePanel(panelId, data,null);
    }
    
    public void ChangePanel(HTSequenceId panelId, object data, System.Action onComplete)
    {        
        // The old panel's close and the new panel's open animations run at the same time.
        panelDictionary[currentPanelId].Close();
        currentPanelId = panelId;

		UIPanel nextPanel =  panelDictionary[currentPanelId];
        // onComplete runs after the new panel's open animation, and setting it also replaces any
        // callback left from earlier.
        nextPanel.OnOpenCompleteAction = onComplete;
        nextPanel.data = data;
		nextPanel.Open();
        
    }

    /// <summary>
    /// Closes the specified panel
    /// </summary>
    /// <param name="panelId">The id of the panel to close</param>
    public void ClosePanel(HTSequenceId panelId)
    {
        UIPanel panel = panelDictionary[panelId];
        panel.Close();
    }

    /// <summary>
    /// Closes the current active panel in the scene
    /// </summary>
    public void CloseCurrentPanel()
    {
        UIPanel panel = panelDictionary[currentPanelId];
        panel.Close();
    }
}
