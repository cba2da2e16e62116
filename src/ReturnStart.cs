/*
 * Returns to StartScene on the frame Escape is pressed.
 */
using UnityEngine;

public class ReturnStart : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("StartScene");
		}
	}
}
