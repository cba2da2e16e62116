/*
 * Checks once per run whether a newer game version exists and, if so, shows an upgrade panel
 * worked by keyboard or clicks. CheckUp fetches JSON; when result is "1" it stores upgrade_url,
 * shows upPanel and sets boolGameUp, which lets Update handle keys. buttonNum picks the
 * highlighted button: 1 opens upgrade_url and 2 only closes. Either choice hides the panel, and
 * StartScene clears boolGameUp half a second later.
 */
using UnityEngine;
using System.Collections;

public class GameUp : MonoBehaviour
{
	/// <summary>
	/// Static, so it keeps its value across scene loads; CheckUp clears it after showing the panel,
	/// so later Start calls skip the request.
	/// </summary>
	public static bool boolDisplay = true;
	public UIPanel upPanel;
	public bool boolGameUp;
	public static GameUp instance;
	public string upgrade_url = "null";
	private int buttonNum = 1;
	public GameObject[] myButton = new GameObject[2];
	public UISprite[] mySprite = new UISprite[2];

	void Start ()
	{

		StartCoroutine (CheckUp ());
		instance = this;
	}

	void Update ()
	{
		if (boolGameUp == true) {
			if (buttonNum == 1) {
				if (Input.anyKey) {
					// GetKeyDown is true only on the frame of the press, so one press of Enter
					// triggers this once.
					if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) || (Input.inputString.Length > 0 && Input.inputString.ToCharArray () [0] == "\n" [0])) {
						Application.OpenURL (upgrade_url);
						Debug.Log ("upgrade_url:" + upgrade_url);
						upPanel.gameObject.SetActive (false);
						StartCoroutine (StartScene ());
					}
				}			
				if(Input.GetKeyDown(KeyCode.RightArrow))
				{
					buttonNum=2;
				}
				OnClick (myButton [0]);
				OnClickRecovery (myButton [1]);
			} else if(buttonNum == 2){
				if (Input.anyKey) {
					if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) || (Input.inputString.Length > 0 && Input.inputString.ToCharArray () [0] == "\n" [0])) {
						upPanel.gameObject.SetActive (false);
						StartCoroutine (StartScene ());
					}
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow))
				{
					buttonNum=1;
				}
				OnClick (myButton [1]);
				OnClickRecovery (myButton [0]);
			}
		}
	}

	IEnumerator StartScene ()
	{
		yield return new WaitForSeconds (0.5f);
		boolGameUp = false;

	}

	IEnumerator CheckUp ()
	{
		if (boolDisplay == true) {
			string url = "http://ruyougame.example/tvgame/get_game_version.php?version_no=1&game_name=com.bradenex.bidaxiao";
			WWW getData = new WWW (url);
			Debug.Log (url);
			yield return getData;
			// On a failed request only the error is logged; boolDisplay stays true, so a later
			// Start sends the request again.
			if (getData.error != null) {
				Debug.Log (getData.error);
			} else {
				Debug.Log (getData.text);
				LitJson.JsonData jd = LitJson.JsonMapper.ToObject (getData.text);
				string result = jd ["result"].ToString ();
				string message = jd ["message"].ToString ();
				if (result == "1") {
					upgrade_url = jd ["upgrade_url"].ToString ();
					upPanel.gameObject.SetActive (true);
					boolGameUp = true;
					boolDisplay = false;
				}
			}
		}
	}

	/// <summary>
	/// Click handler matching the keyboard paths: Sprite_OK opens the link and closes,
	/// Sprite_Cancel only closes, and other names are ignored.
	/// </summary>
	public void UpBack (GameObject obj)
	{
		if (obj.name == "Sprite_OK") {
			Application.OpenURL (upgrade_url);
			Debug.Log ("upgrade_url:" + upgrade_url);
			upPanel.gameObject.SetActive (false);
			StartCoroutine (StartScene ());
		} else if (obj.name == "Sprite_Cancel") {
			upPanel.gameObject.SetActive (false);
			StartCoroutine (StartScene ());
		}
	}
	/// <summary>
	/// Tweens obj to 1.1 scale over 0.1 s to mark it selected; OnClickRecovery tweens it back to 1.
	/// </summary>
	public void OnClick (GameObject obj)
	{
		Vector3 newVector3 = new Vector3 (1.1f, 1.1f, 1.1f);
		for (int i = 1; i < 2; i++) { 
			TweenScale.Begin (obj, 0.1f, newVector3).animationCurve = new AnimationCurve (new Keyframe (0, 0, 0, 1), new Keyframe (1, 1, 1, 0));
		}
	}
	
	public void OnClickRecovery (GameObject obj)
	{
		Vector3 newVector3 = new Vector3 (1, 1, 1);
		for (int i = 1; i < 2; i++) { 
			TweenScale.Begin (obj, 0.1f, newVector3).animationCurve = new AnimationCurve (new Keyframe (0, 0, 0, 1), new Keyframe (1, 1, 1, 0));
		}
	}
}
