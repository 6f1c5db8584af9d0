// Small replacement for the missing file-browser package (not the package): only what
// SfbButton, SfbDisabledWindowOverlay and SfbDraggable call.
using UnityEngine;

namespace DorleRen.FileBrowser
{
	/// <summary>
	/// A browser window; its controls reach their controller through it.
	/// </summary>
	public class SfbWindow : MonoBehaviour
	{
		public SfbInternal fileBrowser;

		void Start()
		{
			foreach (SfbButton button in GetComponentsInChildren<SfbButton>(true))
			{
				button.SetListeners();
			}
		}
	}
}
