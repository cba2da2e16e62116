/*
 * Drives a two-button end screen from the keyboard, with MathChose's shared buttonNum as the
 * selection: 1 picks the button that returns to StartScene and 2 the one that restarts. Each frame
 * the selected button is tweened to 1.1 scale and the other back to 1, the arrow keys move the
 * selection, and Enter runs the matching action. OnClickEnd serves clicks and picks the action by
 * object name. Restarting resets MathChose's level, flags and these five sprites.
 */
using UnityEngine;

public class EndPanel : MonoBehaviour {
	public static EndPanel instance;
	public GameObject	Endobj;	
	public UISprite[] mySprite=new UISprite[5];
	public GameObject[] myButton=new GameObject[2];
	void Start () {
		instance=this;
	}
	void Update () {
		if(MathChose.instance.buttonNum==1)
		{
			if(Input.anyKey)
			{
				if(Input.GetKey(KeyCode.Return)||Input.GetKey(KeyCode.KeypadEnter)||(Input.inputString.Length>0&&Input.inputString.ToCharArray()[0]=="\n"[0]))
				{
					OnClickLoadlevel();
				}
			}
			OnClickEndInput(myButton[0]);
			OnClickEndRecovery(myButton[1]);
			if(Input.GetKey(KeyCode.RightArrow))
			{
				MathChose.instance.buttonNum=2;
			}
		}
		else if(MathChose.instance.buttonNum==2)
		{
			if(Input.anyKey)
			{
				if(Input.GetKey(KeyCode.Return)||Input.GetKey(KeyCode.KeypadEnter)||(Input.inputString.Length>0&&Input.inputString.ToCharArray()[0]=="\n"[0]))
				{
					// These steps run before OnClickAgainPlay, which acts only while
					// MathChose.boolGameEnd is true.
					MathChose.instance.checktIndex=1;
					MathChose.instance.boolwinscore=true;
					MathChose.instance.myEndobj.SetActive(false);
					OnClickAgainPlay();
				}
			}
			OnClickEndInput(myButton[1]);
			OnClickEndRecovery(myButton[0]);
			if(Input.GetKey(KeyCode.LeftArrow))
			{
				MathChose.instance.buttonNum=1;
			}
		}
	}
	/// <summary>
	/// Tweens the button back to normal scale, then picks the action by GameObject name; any other
	/// name gets only the tween.
	/// </summary>
	public void OnClickEnd(GameObject obj)
	{
		Vector3 newVector3=new Vector3(1,1,1);
		for(int i=1;i<2;i++)
		{ 
			TweenScale.Begin(obj,0.1f,newVector3).animationCurve=new AnimationCurve(new Keyframe(0, 0, 0, 1),new Keyframe(1, 1, 1, 0));
		}
		if(obj.name=="Button_Again")
		{
			OnClickAgainPlay();
		}
		if(obj.name=="Button_Return")
		{
			OnClickLoadlevel();	
		}
	}
	public void OnClickEndInput(GameObject obj)
	{
		Vector3 newVector3=new Vector3(1.1f,1.1f,1.1f);
		for(int i=1;i<2;i++)
		{ 
			TweenScale.Begin(obj,0.1f,newVector3).animationCurve=new AnimationCurve(new Keyframe(0, 0, 0, 1),new Keyframe(1, 1, 1, 0));
		}
	}
	
	public void OnClickEndRecovery(GameObject obj)
	{
		Vector3 newVector3=new Vector3(1,1,1);
		for(int i=1;i<2;i++)
		{ 
			TweenScale.Begin(obj,0.1f,newVector3).animationCurve=new AnimationCurve(new Keyframe(0, 0, 0, 1),new Keyframe(1, 1, 1, 0));
		}
	}
	
	/// <summary>
	/// Does nothing unless MathChose reports the game ended. Setting buttonNum to 0 matches neither
	/// branch of Update, so keyboard handling here stops until something sets it again.
	/// </summary>
	public void OnClickAgainPlay(){
		if(MathChose.instance.boolGameEnd)
		{
			MathChose.instance.buttonNum=0;
			MathChose.instance.checktIndex=1;
			MathChose.instance.Levelnum.text=MathChose.instance.checktIndex.ToString();
			MathChose.instance.boolGameEnd=false;	
			MathChose.instance.boolwinscore=true;			
			// boolGameEnd is already false here, so if OnClickEnd calls back into this method for
			// an object named Button_Again, the nested call returns at once.
			OnClickEnd(myButton[1]);		
			if(!MathChose.instance.boolGameEnd)
			{
				MathChose.instance.isGamePlay=true;
				MathChose.instance.StartCoroutine("NextNums");
				MathChose.instance.winorlose.GetComponent<MinPanel>().enabled=false;
				MathChose.instance.winorlose.GetComponent<EndPanel>().enabled=false;
				MathChose.instance.boolNext=true;
			}
			for(int i=0;i<5;i++){
				mySprite[i].spriteName="lightstar";
			}
			MathChose.instance.boolGameAgain=true;
		}
	}
	public void OnClickLoadlevel()
	{
		MathChose.instance.checktIndex=1;
		MathChose.instance.Levelnum.text=MathChose.instance.checktIndex.ToString();
		MathChose.instance.boolwinscore=true;
		Application.LoadLevel("StartScene");
		MathChose.instance.isGamePlay=false;
	}
}
