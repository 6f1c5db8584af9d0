// Small replacement for the missing file-browser package (not the package): only what
// SfbButton, SfbDisabledWindowOverlay and SfbDraggable call.
namespace DorleRen.FileBrowser
{
	/// <summary>
	/// What a browser button does when clicked.
	/// </summary>
	public enum SfbButtonAction
	{
		None,
		Close
	}
}
