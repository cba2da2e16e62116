/*
 * Asks the ad endpoint once and sets Loading's sceneName: GuangGao when result is "1" (storing
 * ad_url), StartScene on a network error or result "0".
 */
using UnityEngine;
using System.Collections;

public class GuangGao : MonoBehaviour {

	public string ad_url="null";
	// Use this for initialization
	void Start () {
		StartCoroutine(CheckUp());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator CheckUp()
	{
		string	url="http://10.0.0.100/tvgame/get_ad.php";
		WWW getData=new WWW(url);
		Debug.Log(url);
		yield return getData;
		if(getData.error!=null)
		{
			Debug.Log(getData.error);
			Loading.instance.sceneName="StartScene";
		}
		else
		{
			Debug.Log(getData.text);
			LitJson.JsonData jd=LitJson.JsonMapper.ToObject(getData.text);
			string result=jd["result"].ToString ();
			string message=jd["message"].ToString ();
			if(result=="1")
			{
				ad_url=jd["ad_url"].ToString ();
				Debug.Log("ad_url:"+ad_url);
				Loading.instance.sceneName="GuangGao";
			}
			else if(result=="0")
			{
				Loading.instance.sceneName="StartScene";
			}
		}
	}
	/// <summary>
	/// After three seconds it sets Loading's target back to StartScene.
	/// </summary>
	IEnumerator Jump()
	{
		yield return new WaitForSeconds(3);
		Loading.instance.sceneName="StartScene";
	}
}
