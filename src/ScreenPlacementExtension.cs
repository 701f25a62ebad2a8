/*
 * Extension methods that move a GameObject or Transform onto a screen anchor: a corner, an edge
 * midpoint or the center. Each public overload forwards to DoScreenPlacement, filling in zero
 * pixel offsets and Camera.main when the caller omits them. DoScreenPlacement turns the anchor
 * plus offset into a screen point and converts that point to world space through the camera. It
 * keeps the target's depth along z, so only its x and y change on screen.
 */
using UnityEngine;

public static class ScreenPlacementExtension {
	
	public static void ScreenPlacement (this GameObject target, ScreenPosition position)
	{
		// A null Camera.main would fail inside DoScreenPlacement, so the scene needs a camera
		// tagged MainCamera for these overloads.
		target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement (this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement (this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement (this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
	}
	
	public static void ScreenPlacement (this Transform target, ScreenPosition position)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement (this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement (this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement (this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
	}
	
	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		Vector3 placeTo = Vector3.zero;
		// The screen point's z is the target's distance from the camera along z.
		// ScreenToWorldPoint then returns a point at the target's current depth, for a camera
		// facing along +z.
		float distance = -renderingCamera.transform.position.z + target.position.z;
		
		// The x offset moves inward from the left or right edge and rightward from the center
		// column. The y offset moves down from the top and middle rows but up from the bottom row.
		// Middle positions use integer halves, so a width of 801 gives 400.
		switch(position)
		{
			case ScreenPosition.UpperLeft:
				placeTo = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distance));
				break;
			
			case ScreenPosition.UpperMiddle:
				placeTo = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width/2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distance));
				break;
			
			case ScreenPosition.UpperRight:
				// Example: on an 800x600 screen with offsets (20,10), the screen point is
				// (780,590).
				placeTo = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distance));
				break;
			
			case ScreenPosition.Left:
				placeTo = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height/2 - pixelsFromEdge.y, distance));
				break;
			
			case ScreenPosition.Middle:
				placeTo = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width/2 + pixelsFromEdge.x, Screen.height/2 - pixelsFromEdge.y, distance));
				break;
			
			case ScreenPosition.Right:
				placeTo = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height/2 - pixelsFromEdge.y, distance));
				break;
			
			case ScreenPosition.LowerLeft:
				placeTo = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, distance));
				break;
			
			case ScreenPosition.LowerMiddle:
				placeTo = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width/2 + pixelsFromEdge.x, pixelsFromEdge.y, distance));
				break;
			
			case ScreenPosition.LowerRight:
				placeTo = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, distance));
				break;
		}
		
		// An enum value no case matches leaves placeTo at zero, moving the target to the world
		// origin.
		target.transform.position = placeTo;
	}
}
