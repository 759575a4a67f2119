using UnityEngine;
using System;

public class DemoButton : MonoBehaviour
{
	// resulting events from a button
	public event EventHandler Click;
	
	// unity's generic (default) click event
	public void OnMouseUpAsButton()
	{
		// invoke some event object
		if (Click != null)
			Click(this, EventArgs.Empty);
	}
}
