/*
 * Polls an advert endpoint about once a second and leaves for StartScene on the seventh poll. The
 * counter times decides when to act: earlier polls only log and, on success, refresh ad_url. On
 * the seventh poll, a failed request or a result of "0" loads the scene at once. A result of "1"
 * hides objDonghua, dims objGuangGao and loads the scene three seconds later.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class GuangGaoTEST : MonoBehaviour {

	public string ad_url = "null";//查询图片的地址
	public GameObject objDonghua;
	public GameObject objGuangGao;
	private int times = 0;

	// Use this for initialization
	void Start () {
		StartCoroutine (CheckUp());
	}
	
	// Update is called once per frame
	void Update () {
	}

	
	IEnumerator CheckUp()
	{
		while ( true ) {
			yield return new WaitForSeconds(1);
			// Each pass also waits for the request to finish, so the seventh poll comes no sooner
			// than seven seconds in.
			times++;//计数器，检测请求广告图片的秒数
			string url = "http://ads.example/tvgame/get_ad.php";
			WWW getData = new WWW(url);	
			Debug.Log(url);
			yield return getData;
			
			if(getData.error != null)
			{
				Debug.Log (getData.error);
				if(times==7)
				{
					StartCoroutine(LoadingLevel1());
				}
			}
			else
			{
				Debug.Log (getData.text );
				JsonData jd = JsonMapper.ToObject(getData.text);
				string result = jd["result"].ToString();
				string message = jd["message"].ToString();
				if(result == "1")
				{
					ad_url = jd["ad_url"].ToString ();//获取服务器返回的广告地址
					Debug.Log ("ad_url:"+ad_url);
					Debug.Log ("Ltimes:"+times);
					if(times==7)
					{
						Debug.Log ("times:"+times);
						objDonghua.SetActive(false);
						objGuangGao.GetComponent<GUITexture>().color = new Color(0.5f,0.5f,0.5f,0.5f);
						StartCoroutine(LoadingLevel());
					}
				}
				else if(result == "0")
				{
					if(times==7)
					{
						StartCoroutine(LoadingLevel1());
					}
				}
			}
		}
	}
	
	IEnumerator LoadingLevel ()
	{
		yield return new WaitForSeconds (3);
		Application.LoadLevel ("StartScene");
	}

	IEnumerator LoadingLevel1 ()
	{
		yield return new WaitForSeconds (0);
		Debug.Log ("111111111111111111111111111111111");
		Application.LoadLevel ("StartScene");
	}


}
