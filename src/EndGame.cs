/*
 * Quits the application on Escape unless Loadlevel's boolAbout flag is set.
 */
using UnityEngine;

public class EndGame : MonoBehaviour {	
	void Start () {
	
	}
	void Update () {
		if(!Loadlevel.instance.boolAbout)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
		}
	}
}
