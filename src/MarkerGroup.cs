/*
 * Gives cached access to this object's RectTransform. RequireComponent ensures one exists, and the
 * getter looks it up only on first use.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[AddComponentMenu("MiniMap/Marker Group")]
public class MarkerGroup : MonoBehaviour {
	
	
	private RectTransform _rectTransform;
	
	/**
		 * Returns the RectTransform.
		 */
		
	public RectTransform MarkerGroupRect {
		
		get { 
				
			if (!_rectTransform) {
					
				_rectTransform = GetComponent<RectTransform> ();
					
			}
				
			return _rectTransform;
		}
			
	}
}
