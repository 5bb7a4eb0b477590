using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Corner 0 is the bottom-left local corner. With a centered pivot, a 200x100 rect gives
/// (-100,-50), so the radius is 50.
/// </summary>
[RequireComponent(typeof(Image))]
[AddComponentMenu("MiniMap/Inner map")]
public class InnerMap : MonoBehaviour
{
	private RectTransform _innerMapRect;
	
	
	public RectTransform InnerMapRect {
		get {
			// Unity's null check also catches a destroyed component, so the RectTransform is
			// fetched again.
			if (!_innerMapRect) {
				_innerMapRect = GetComponent<RectTransform> ();
			}
			return _innerMapRect;
		}
	}
	
	/**
	 * The maps radius is equal to the values of width/2 or height/2 whichever is smaller.
	 */
	public float getMapRadius ()
	{
		
		Vector3[] corners = new Vector3[4];
		InnerMapRect.GetLocalCorners (corners);
		
		float curMapRadius;
		if (Mathf.Abs (corners [0].x) < Mathf.Abs (corners [0].y)) {
			curMapRadius = Mathf.Abs (corners [0].x);
		} else {
			curMapRadius = Mathf.Abs (corners [0].y);
		}
		
		return curMapRadius;
	}
}
