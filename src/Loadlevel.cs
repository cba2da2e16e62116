/*
 * Drives the start menu from keyboard, remote or touch through buttonNum, which has three states:
 * 1 highlights the start button, 2 the about button, and 3 means the about panel is open. Update
 * reads keys only while GameUp's boolGameUp is false and moves between these states. Every frame
 * it tweens the highlighted button to 1.1 scale and the other back to 1. OnClickPhone makes the
 * same changes for taps on sprites, which it picks by name.
 */
using UnityEngine;

public class Loadlevel : MonoBehaviour {
	
	public GameObject[] myButton = new GameObject[2];
	public UISprite[] mySprite = new UISprite[2];
	public Transform myCamera;
	public UIPanel mySayPanel;
	public static Loadlevel instance;
	public bool boolAbout;
	private int buttonNum = 1;
	// Use this for initialization
	void Start () {
		instance = this;

		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "xiaomi");
	}

	// Update is called once per frame
	void Update () {
		if(!GameUp.instance.boolGameUp)
		{
			if(buttonNum == 1)
			{
			    if (Input.anyKey)
				{
			    	// Confirm is Return, joystick button 0 or a typed newline. GetKeyDown keeps
			    	// one press from firing over several frames.
			    	if (Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.JoystickButton0)||((Input.inputString.Length > 0) && (Input.inputString.ToCharArray()[0] == '\n')))
					{
						OnClickLoadlevel();
					}
				}
				if(Input.GetKeyDown(KeyCode.DownArrow))
				{
					buttonNum = 2;
				}	
				OnClick(myButton[0]);
				OnClickRecovery(myButton[1]);
			}
			else if(buttonNum == 2)
			{
				if (Input.anyKey)
				{
					if (Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.JoystickButton0)||((Input.inputString.Length > 0) && (Input.inputString.ToCharArray()[0] == '\n')))
					{
						mySayPanel.gameObject.SetActive(true);
						// The state 3 branch only sees this change on the next frame, and
						// GetKeyDown is false by then, so one press cannot open and close the
						// panel.
						buttonNum = 3;
						boolAbout = true;
					}
				}
				if(Input.GetKeyDown(KeyCode.UpArrow))
				{
					buttonNum = 1;
				}
				OnClick(myButton[1]);
				OnClickRecovery(myButton[0]);
			}
			else if(buttonNum == 3)
			{
				if (Input.anyKey)
				{
					if (Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.JoystickButton0)||((Input.inputString.Length > 0) && (Input.inputString.ToCharArray()[0] == '\n')))
					{
						buttonNum = 2;
						mySayPanel.gameObject.SetActive(false);
						boolAbout = false;
					}
				}
			}
		}
	}


	
	public void OnClickPhone(GameObject obj)
	{
		if(obj.name == "Sprite_Start")
		{
			OnClickLoadlevel();
			buttonNum = 1;
		}
		if(obj.name == "Sprite_About")
		{
			mySayPanel.gameObject.SetActive(true);
			buttonNum = 3;
			boolAbout = true;
		}
		if(obj.name == "Sprite_ok")
		{
			mySayPanel.gameObject.SetActive(false);
			buttonNum = 2;
			boolAbout = false;
		}
	}
	
	public void OnClick(GameObject obj)
	{
		Vector3 newVector3 = new Vector3(1.1f,1.1f,1.1f);
		// The loop body runs once.
		for(int i = 1;i<2;i++)
		{
			TweenScale t = TweenScale.Begin(obj, 0.1f,newVector3);
			t.animationCurve = new AnimationCurve(
				new Keyframe(0,0,0,1),
				new Keyframe(1,1,1,0));
		}
	}
	
	public void OnClickRecovery(GameObject obj)
	{
		Vector3 newVector3 = new Vector3(1f,1f,1f);
		for(int i = 1;i<2;i++)
		{
			TweenScale t = TweenScale.Begin(obj, 0.1f,newVector3);
			t.animationCurve = new AnimationCurve(
				new Keyframe(0,0,0,1),
				new Keyframe(1,1,1,0));
		}
	}
	
	private void OnClickLoadlevel()
	{
		Application.LoadLevel ("Math");
	}
}
