// A small stand-in for the EZGUI controls (an outside UI plugin): only the members the scripts
// call, holding real state that can be read back. methodToInvoke and scriptWithMethodToInvoke
// are the inspector values by which a button names the method a click calls.
using System;
using UnityEngine;

public class UIControl : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
}

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;
}

public class UIButton : UIControl
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	public CONTROL_STATE controlState;
	public void SetControlState(CONTROL_STATE s) { controlState = s; }
}

public class UIButton3D : UIControl
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	public CONTROL_STATE controlState;
	public void SetControlState(CONTROL_STATE s) { controlState = s; }
}

public class UIStateToggleBtn : UIControl
{
	public string[] states = new string[0];
	public int StateNum;
	public string StateName { get { return StateNum < states.Length ? states[StateNum] : StateNum.ToString(); } }
	public void SetToggleState(int s) { StateNum = s; }
	public void SetToggleState(string s)
	{
		int i = Array.IndexOf(states, s);
		if (i >= 0) StateNum = i;
		else Debug.LogWarning("No toggle state " + s);
	}
}
