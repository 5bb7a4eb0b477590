using UnityEngine;

/// <summary>
/// Has no behavior; the component exists only to be attached in a scene.
/// </summary>
public class Inventory : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
