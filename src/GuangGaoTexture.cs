using UnityEngine;
using System.Collections;
using LitJson;

public class GuangGaoTexture : MonoBehaviour {

	public string ad_url = "null";//查询图片的地址

	// Use this for initialization
	void Start () {
		StartCoroutine (CheckUp());
		// Fills the screen before the download finishes, and again once the texture arrives.
		this.guiTexture.pixelInset = new Rect(0,0,Screen.width,Screen.height);
	}
	
	// Update is called once per frame
	void Update () {
	}

	
	/// <summary>
	/// Makes one request with no retry. On error, or when no advert is on offer, it goes on to the
	/// start scene.
	/// </summary>
	IEnumerator CheckUp()
	{
		string url = "http://10.0.0.100/tvgame/get_ad.php";
		WWW getData = new WWW(url);	
		Debug.Log(url);
		yield return getData;
		
		if(getData.error != null)
		{
			Debug.Log (getData.error);
			Application.LoadLevel ("StartScene");
		}
		else
		{
			JsonData jd = JsonMapper.ToObject(getData.text);
			if(jd["result"].ToString() != "1")
			{
				Application.LoadLevel ("StartScene");
				yield break;
			}
			ad_url = jd["ad_url"].ToString ();//获取服务器返回的广告地址
			Debug.Log ("ad_url:"+ad_url);
			StartCoroutine(CheckGuangGao());
		}
	}

	
	/// <summary>
	/// Shows the downloaded image for 3 s, then moves on to the start scene.
	/// </summary>
	IEnumerator CheckGuangGao()
	{
		WWW www = new WWW(ad_url);
		yield return www;
		this.guiTexture.texture = www.texture;
		this.guiTexture.pixelInset = new Rect(0,0,Screen.width,Screen.height);
		yield return new WaitForSeconds (3);
		Application.LoadLevel ("StartScene");
	}
}
