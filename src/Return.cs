using UnityEngine;

public class Return : MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.anyKey)
        {
            // Enter is caught either as the Return key held or as a newline typed this frame; a
            // joystick press on button 0 also counts.
            if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.JoystickButton0) || Input.inputString.Length > 0 && Input.inputString.ToCharArray()[0] == "\n"[0])
            {
                OnClickLoadlevel();
            }
        }
	}


    public void OnClickLoadlevel()
    {
        Debug.Log("yunxing");
        Application.LoadLevel("StartScene");
        // This flag is cleared after the scene load call, on the shared MathChose instance.
        MathChose.instance.isGamePlay = false;
    }
}
