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
		yield return new WaitForSeconds(0);
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Every 0.6 s, reveals the next object and hands it to physics. Times is capped at 6 to stay
	/// inside the seven slots. With Times starting at 0, slot 0 is never touched.
	/// </summary>
	IEnumerator TimeSet()
	{
		while ( true ) {
			yield return new WaitForSeconds(0.6f);
			Times++;
			if(Times>6)
			{
				Times=6;
			}
			Debug.Log("Time:"+Times);
			int i = Times;
			{
				obj [i].renderer.enabled = true;
				obj [i].rigidbody2D.isKinematic = false;	
			}
		}
	}
}
