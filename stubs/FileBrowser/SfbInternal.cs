// Small replacement for the missing file-browser package (not the package): only what
// SfbButton, SfbDisabledWindowOverlay and SfbDraggable call.
using UnityEngine;
using UnityEngine.UI;

namespace DorleRen.FileBrowser
{
	/// <summary>
	/// The browser's controller: carries the buttons' actions out on its window.
	/// </summary>
	public class SfbInternal : MonoBehaviour
	{
		public void SetButtonListeners(Button button, SfbButtonAction action)
		{
			SfbWindow window = GetComponentInParent<SfbWindow>();
			switch (action)
			{
				case SfbButtonAction.Close:
					button.onClick.AddListener(() => window.gameObject.SetActive(false));
					break;
			}
		}

		/// <summary>
		/// The answer to a click on the disabled-window overlay: the overlays under the window hide.
		/// </summary>
		public void ListenerDisabledWindowPanel()
		{
			foreach (SfbDisabledWindowOverlay overlay in GetComponentInParent<SfbWindow>().GetComponentsInChildren<SfbDisabledWindowOverlay>())
			{
				overlay.gameObject.SetActive(false);
			}
		}
	}
}
