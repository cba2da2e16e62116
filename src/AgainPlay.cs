/*
 * Starts play again on Enter: OnClickAgainPlay hides Endobj, sets MathChose's isGamePlay flag and
 * sets all five sprites to one sprite name.
 */
using UnityEngine;

public class AgainPlay : MonoBehaviour {
	public static AgainPlay instance;
	public UISprite[] mySprite=new UISprite[5];
	public GameObject	Endobj;	
	void Start () {
		instance=this;
	}
	
	void Update () {
		if(Input.anyKey)
		{
			// GetKey stays true while the key is held, so this call repeats on every frame Enter
			// is down.
			if(Input.GetKey(KeyCode.Return)||Input.GetKey(KeyCode.KeypadEnter)||(Input.inputString.Length>0&&Input.inputString.ToCharArray()[0]=="\n"[0]))
			{
				OnClickAgainPlay();
			}
		}
	}
	public void onKey(KeyCode key){
	}
	public void OnClickAgainPlay(){
		Debug.Log("shengyin");
		Endobj.SetActive(false);
		MathChose.instance.isGamePlay=true;
		for(int i=0;i<5;i++){
			mySprite[i].spriteName="lightstar";
		}
	}
}
