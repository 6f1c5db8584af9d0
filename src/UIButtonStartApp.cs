/*
 * Button handlers that load either the next scene in build order after the active one, or a scene
 * given by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIButtonStartApp : MonoBehaviour
{
	public void OnClicked()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}
		
	public void LaunchNamedLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}
}
