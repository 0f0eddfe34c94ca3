using UnityEngine;
using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Client of the leaderboard server at serverUrl, a setting. Every callback gets success false when the server
/// can't be reached or answers an error.
/// </summary>
public class LeaderBoardManager : MonoBehaviour
{
  public string serverUrl;

  private static LeaderBoardManager instance;

  public static LeaderBoardManager Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<LeaderBoardManager>();
      }
      return instance;
    }
  }

  private void Awake()
  {
    if (instance != null && instance != this)
    {
      Destroy (this);
      return;
    }
    instance = this;
  }

  public void RegisterUser(string dui, string nick, Action<bool> callback)
  {
    WWWForm form = new WWWForm();
    form.AddField("dui", dui);
    form.AddField("nick", nick);
    StartCoroutine(Request("/register", form, text => callback(text != null)));
  }

  /// <summary>
  /// The server keeps the best score it was sent.
  /// </summary>
  public void PostScore(string dui, int score, Action<bool> callback)
  {
    WWWForm form = new WWWForm();
    form.AddField("dui", dui);
    form.AddField("score", score);
    StartCoroutine(Request("/score", form, text => callback(text != null)));
  }

  /// <summary>
  /// The score is negative when the server has none for the user.
  /// </summary>
  public void GetUserScore(string dui, Action<bool, int> callback)
  {
    StartCoroutine(Request("/score?dui=" + Uri.EscapeDataString(dui), null, text =>
    {
      callback(text != null, text != null ? JObject.Parse(text)["score"].Value<int>() : -1);
    }));
  }

  public void GetLeaderboardScores(int count, Action<bool, LeaderboardScore[]> callback)
  {
    StartCoroutine(Request("/top?count=" + count, null, text =>
    {
      callback(text != null, text != null ? JsonConvert.DeserializeObject<LeaderboardScore[]>(text) : new LeaderboardScore[0]);
    }));
  }

  public void GetRank(string dui, Action<bool, int> callback)
  {
    StartCoroutine(Request("/rank?dui=" + Uri.EscapeDataString(dui), null, text =>
    {
      callback(text != null, text != null ? JObject.Parse(text)["rank"].Value<int>() : 0);
    }));
  }

  /// <summary>
  /// Hands on the answer's text, or null on any error.
  /// </summary>
  private IEnumerator Request(string path, WWWForm form, Action<string> onAnswer)
  {
    WWW www = form == null ? new WWW(serverUrl + path) : new WWW(serverUrl + path, form);
    yield return www;
    onAnswer(string.IsNullOrEmpty(www.error) ? www.text : null);
  }
}
