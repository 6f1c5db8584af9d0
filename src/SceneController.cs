/*
 * LoadFrise hides the graphics object and enables the grid layout on the discard pile singleton.
 * It then centres the pile by pinning both anchors to the middle with zero offset.
 */
using SwissArmyKnife;
using UnityEngine;
using UnityEngine.UI;

public class SceneController : MonoBehaviour 
{
	public GameObject graphics;

	public void LoadFrise () 
	{
		graphics.SetActive (false);
		var box = Singleton<CardDiscardPile>.Instance;
		var layout = box.GetComponent<GridLayoutGroup> ();
		layout.enabled = true;
		box.rectTransform.anchorMax = new Vector2 (0.5f, 0.5f);
		box.rectTransform.anchorMin = new Vector2 (0.5f, 0.5f);
		box.rectTransform.anchoredPosition = new Vector2 (0, 0);
	}
}
