/*
 * Button handler that quits the running application when OnClicked is called.
 */
using UnityEngine;

public class UIButtonQuitApp : MonoBehaviour
{
	public void OnClicked()
	{
		Application.Quit ();

	}
}
