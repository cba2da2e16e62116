using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	public int Times;
	public static Loading instance;
	public GameObject[] obj = new GameObject[7];
	public string sceneName = "StartScene";
	public float jumpTime = 7.0f;
	IEnumerator Start () {
		StartCoroutine(TimeSet());
		instance = this;
		yield return new WaitForSeconds(jumpTime);
		Application.LoadLevel(sceneName);
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Every 0.6 s, reveals the next object, slot 0 first, and hands it to physics. Times is capped
	/// at 6 to stay inside the seven slots.
	/// </summary>
	IEnumerator TimeSet()
	{
		while ( true ) {
			yield return new WaitForSeconds(0.6f);
			Debug.Log("Time:"+Times);
			obj [Times].renderer.enabled = true;
			obj [Times].rigidbody2D.isKinematic = false;	
			Times++;
			if(Times>6)
			{
				Times=6;
			}
		}
	}
}
