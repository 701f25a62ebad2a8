// Stand-in for NGUI's widgets: only the members that the game's scripts and the example call.
// A button runs its click list when it gets NGUI's OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
	public string text;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate> ();

	void OnClick ()
	{
		foreach (EventDelegate del in onClick)
			Engine.Send (del.target, del.methodName);
	}
}

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate (MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}
}

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		go.SetActive (state);
	}
}
