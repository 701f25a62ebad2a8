// Stand-in for the phone's native side: the yes/no dialog and events of UnionAssets.FLE, the share
// sheet, and PreviewScreenUtil's screen bounds. The dialog and the share sheet are printed; the host
// answers the open dialog with Answer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object dispatcher;
		public object data;
	}

	public class EventDispatcher
	{
		Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>> ();

		public void addEventListener (string eventName, Action<CEvent> handler)
		{
			if (!listeners.ContainsKey (eventName))
				listeners[eventName] = new List<Action<CEvent>> ();
			listeners[eventName].Add (handler);
		}

		public void removeEventListener (string eventName, Action<CEvent> handler)
		{
			if (listeners.ContainsKey (eventName))
				listeners[eventName].Remove (handler);
		}

		public void dispatch (string eventName, object data)
		{
			if (!listeners.ContainsKey (eventName))
				return;
			foreach (Action<CEvent> handler in listeners[eventName].ToArray ())
				handler (new CEvent { dispatcher = this, data = data });
		}
	}

	public enum AndroidDialogResult { YES, NO }

	public class AndroidDialog : EventDispatcher
	{
		/// <summary>
		/// The dialog on screen, until it is answered.
		/// </summary>
		public static AndroidDialog current;

		public static AndroidDialog Create (string title, string message)
		{
			Console.WriteLine ("dialog \"" + title + "\": " + message + " [yes/no]");
			current = new AndroidDialog ();
			return current;
		}

		public void Answer (AndroidDialogResult result)
		{
			current = null;
			dispatch ("complete", (int)result);
		}
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent (string caption, string message, Texture2D texture)
	{
		Console.WriteLine ("share sheet \"" + caption + "\": " + message + " [image " + texture.width + "x" + texture.height + "]");
	}
}

public static class PreviewScreenUtil
{
	/// <summary>
	/// The object's screen rectangle in pixels: its scale is its size in world units.
	/// </summary>
	public static Rect getObjectBounds (GameObject go)
	{
		Camera cam = Camera.main;
		Vector3 center = cam.WorldToScreenPoint (go.transform.position);
		Vector3 corner = cam.WorldToScreenPoint (go.transform.position + go.transform.localScale * 0.5f);
		float width = (corner.x - center.x) * 2, height = (corner.y - center.y) * 2;
		return new Rect (center.x - width / 2, center.y - height / 2, width, height);
	}
}
