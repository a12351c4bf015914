/*
 * Posts the saved completed score under the name typed into maininput to a remote leaderboard and
 * draws the returned list with GUILayout. Update runs every frame: it rereads the score, copies
 * the input text into playerName and saves it under "savename". The save buttons set "gameover" to
 * 10, start the add-pipe request and switch gs to leaderboard. OnGUI draws only while "gameover"
 * is 10 and shows "(loading...)" until the reply fills highScores. backedbtn sets "gameover" to 0
 * and hides the two background objects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class LeaderBoardSample : MonoBehaviour {
	public GameObject bgload, bgloadcup;
	/// <summary>
	/// gs starts at waiting, its first member, for which OnGUI draws an empty area; getsignin moves
	/// it to enterscore and either save button moves it to leaderboard.
	/// </summary>
	private enum gameState{
		waiting,
		running,
		enterscore,
		leaderboard
	}
	public static bool onetimed = true;
	int totalScore = 0;

	private gameState gs;
	public InputField maininput;
	public string PRIVATEURL = "http://dreamlo.com/lb/YOUR_PRIVATE_CODE";
	public string PUBLICURL = "https://leaderboard.example/";
	GUIStyle guiStyle = new GUIStyle();
	string playerName="Guest";
	public string playername="Guest";
	/// <summary>
	/// While this stays empty OnGUI shows "(loading...)" instead of the list.
	/// </summary>
	string highScores = string.Empty;
	
	/// <summary>
	/// A single request both adds the score and returns the updated list as the reply body. The
	/// name is URL-escaped and the score is sent as decimal text.
	/// </summary>
	private IEnumerator AddScoreWithPipe() {

		WWW  www = new WWW(PRIVATEURL+"/add-pipe/"+WWW.EscapeURL(playerName)+"/"+totalScore.ToString());
		yield return www;
		highScores = www.text;

	}
	/// <summary>
	/// This variant ignores the add reply and chains GetScores to fetch the list from the public
	/// URL.
	/// </summary>
	private IEnumerator AddScore() {

		WWW  www = new WWW(PRIVATEURL+"/add/"+WWW.EscapeURL(playerName)+"/"+totalScore.ToString());
		yield return www;		
		StartCoroutine(GetScores());
	}
	private IEnumerator GetScores() {
		WWW  www = new WWW(PUBLICURL+"/pipe");
		yield return www;
		highScores = www.text;
	}
	private string Clean(string s){
		s = s.Replace("/",string.Empty);
		s = s.Replace("|",string.Empty);
		return s;
	}
	void Start () {
		bgload.SetActive (false);
		bgloadcup.SetActive (false);
		// Seeds the score key with 0 on first run.
		if(!PlayerPrefs.HasKey("Completedscore"))
			PlayerPrefs.SetInt("Completedscore",0);
	}
	public void backedbtn(){
		PlayerPrefs.SetInt ("gameover",0);
		bgload.SetActive (false);
		bgloadcup.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		totalScore = PlayerPrefs.GetInt ("Completedscore");
		// The input is capped at 15 characters, and an empty field falls back to "PlayerName", so
		// a save still posts a name.
		maininput.characterLimit = 15;
		playerName = maininput.text;
		PlayerPrefs.SetString ("savename", playerName);
		playerName = PlayerPrefs.GetString ("savename");
		if (playerName == string.Empty) {
			playerName = "PlayerName";
			PlayerPrefs.SetString ("savename", playerName);
			playerName = PlayerPrefs.GetString ("savename");
		}
	}
	public void getsignin(){
		gs = gameState.enterscore;
	}
	public void savebtn(){
		// 10 is the value OnGUI checks before drawing anything.
		PlayerPrefs.SetInt ("gameover",10);
			StartCoroutine(AddScoreWithPipe());
			gs = gameState.leaderboard;
	}
	public void savebtnLeaderboard(){
		PlayerPrefs.SetInt ("gameover",10);
		StartCoroutine(AddScoreWithPipe());
		gs = gameState.leaderboard;
	}
	void OnGUI(){
		if(PlayerPrefs.GetInt("gameover") == 10){
			if(playerName==string.Empty){
				playerName="PlayerName";
				PlayerPrefs.SetString ("savename", playerName);
				playerName = PlayerPrefs.GetString ("savename");
			}

			// The area is placed and sized in screen fractions: on 1920x1080 it starts at (59.52,
			// 205.2) and is 1056 wide.
			GUILayout.BeginArea(new Rect(Screen.width*0.031f,Screen.height*0.19f,Screen.width*0.55f,Screen.height));
			GUILayout.BeginVertical();
			if(gs == gameState.enterscore){
				// Integer division: a width of 1920 gives font size 68.
				guiStyle.fontSize = Screen.width * 1 / 28;
				guiStyle.normal.textColor = Color.yellow;
				GUILayout.Label("Toper of the Games are: "+PlayerPrefs.GetInt("Completedscore"),guiStyle);
			}

			if(gs == gameState.leaderboard){
				guiStyle.fontSize = Screen.width * 1 / 28;
				guiStyle.normal.textColor = Color.yellow;
				GUILayout.Label("Toper of the Games are:",guiStyle);

				if(highScores == string.Empty){
					GUILayout.Label("(loading...)",guiStyle);
				} else {
					// The background objects appear only once a reply has arrived.
					bgload.SetActive (true);
					bgloadcup.SetActive (true);
					bgloadcup.SetActive (true);
					// One entry per line, fields split on '|'; the first two fields are shown as
					// name and score, and a line with fewer fields is skipped.
					string[] lines = highScores.Split(new char[]{'\n'},System.StringSplitOptions.RemoveEmptyEntries);
					foreach(string line in lines){
						// RemoveEmptyEntries drops empty fields, so "a||5" yields two fields and
						// shows "a" with "5".
						string[] fields = line.Split(new char[]{'|'},System.StringSplitOptions.RemoveEmptyEntries);
						if(fields.Length < 2) continue;
						GUILayout.BeginHorizontal();

						GUILayout.Label(fields[0],guiStyle);
						GUILayout.Label(fields[1],guiStyle);

						GUILayout.EndHorizontal();
					}
				}
			}

			GUILayout.EndVertical();
			GUILayout.EndArea();		
		}
	}
}
