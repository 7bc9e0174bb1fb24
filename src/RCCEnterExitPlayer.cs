/*
 * Casts a short forward ray each frame; while it hits a collider, a "get in" prompt is shown, and
 * pressing E sends "Act" to the hit object's root.
 */
using UnityEngine;

public class RCCEnterExitPlayer : MonoBehaviour 
{
	/// <summary>
	/// Set in Update and read in OnGUI.
	/// </summary>
	private bool showGui = false;
	public float maxRayDistance = 2f;
	
	void Update () 
	{
		// Rays Position and distance.
		Vector3 fwd = transform.TransformDirection (Vector3.forward);
		RaycastHit hit;
		
		// If ray hitted to any collider.
		if (Physics.Raycast (transform.position, fwd, out hit, maxRayDistance)) {
			
			showGui = true;
			if(Input.GetKeyDown(KeyCode.E))
			{
				// DontRequireReceiver makes roots without an Act method ignore the message instead
				// of logging an error.
				hit.transform.root.SendMessage ("Act", gameObject, SendMessageOptions.DontRequireReceiver);		// Sending enter message.
			}
		}		
		else		
		{
			showGui = false;
		}		
	}
	
	void OnGUI()
	{
		if(showGui)
		{
			// For example, on a 1920x1080 screen the label sits at about (790, 309) and is always
			// 800 by 100 pixels.
			GUI.Label(new Rect(Screen.width - Screen.width / 1.7f, Screen.height - Screen.height / 1.4f, 800, 100), "Press ''E'' key to Get In");
		}
	}
}
