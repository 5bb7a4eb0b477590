using UnityEngine;

[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour {
	private RectTransform _arrowRect;
	
	public RectTransform ArrowRect {
		get {
			// A null result is not cached, so the error is logged again on every access until a
			// RectTransform exists.
			if (!_arrowRect) {
				_arrowRect = GetComponent<RectTransform>();
				if (!_arrowRect) {
					Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
				}
			}
			return _arrowRect;
		}
	}
	
	/**
	 * Set the direction for which the map arrow is pointing.
	 */
	public void rotate (Quaternion quat)
	{
		// Sets the world rotation, which overrides any rotation from parent objects.
		ArrowRect.rotation = quat;
	}
}
