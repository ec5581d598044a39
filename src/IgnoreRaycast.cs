/*
 * Returns false for every point, so UI raycasts skip this object and clicks reach whatever lies
 * behind it.
 */
using UnityEngine;

public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		return false;
	}
}
