/*
 * Fetches an ad image for a full-screen GUITexture, repeating the ad request until one returns
 * result "1", and falls back to StartScene when the seventh request fails.
 */
using UnityEngine;
using System.Collections;

public class GangGaoLoading : MonoBehaviour {

	public string ad_url="null";	
	int times;
	// Use this for initialization
	void Start () {
		StartCoroutine(CheckUp());
		guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);	
	}
	
	// Update is called once per frame
	void Update () {}
	IEnumerator CheckUp()
	{
		while(true)
		{
			// times counts every attempt, not only failures: if attempts 1 to 6 fail and the
			// seventh fails too, StartScene loads, but a seventh that answers with some other
			// result skips the fallback.
			times++;
			string	url="http://ruyougame.example/tvgame/get_ad.php";
			WWW getData=new WWW(url);
			Debug.Log(url);
			yield return getData;
			if(getData.error!=null)
			{
				Debug.Log(getData.error);
				if(times==7){
					StartCoroutine(LoadingLevel1());
				}
			}
			else
			{
				LitJson.JsonData jd=LitJson.JsonMapper.ToObject(getData.text);
				string result=jd["result"].ToString ();
				if(result=="1")
				{
					ad_url=jd["ad_url"].ToString ();
					Debug.Log("ad_url:"+ad_url);
					StartCoroutine(CheckGuangGao());
					yield break;
				}
			}
		}
	}
	IEnumerator CheckGuangGao()
	{
		WWW www=new WWW(ad_url);
		yield return www;
		guiTexture.texture=www.texture;
		guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);	
	}
	IEnumerator LoadingLevel1()
	{
		yield return new WaitForSeconds(0f);
		Debug.Log("111111111111111111111111111111111");
		Application.LoadLevel("StartScene");	
	}
}
