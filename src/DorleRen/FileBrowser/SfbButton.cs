using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DorleRen.FileBrowser
{
	/// <summary>
	/// Extended functionality on a Unity Button element
	/// Includes automatic button action listener assignment based on defined action
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class SfbButton : MonoBehaviour, IDragHandler
	{
		[SerializeField]
		public SfbButtonAction action;

		/// <summary>
		/// Applies the controlling file browser instance listener methods to this button based on the defined action
		/// </summary>
		public void SetListeners()
		{
			// The button must sit under an SfbWindow. If that window has no fileBrowser, the
			// button gets no listeners.
			SfbInternal fileBrowser = GetComponentInParent<SfbWindow>().fileBrowser;
			if (fileBrowser == null)
			{
				return;
			}

			fileBrowser.SetButtonListeners(GetComponent<Button>(), action);
		}

		/// <summary>
		/// This empty handler claims drag events, so a drag that starts on the button does not
		/// reach a draggable parent.
		/// </summary>
		public void OnDrag(PointerEventData eventData)
		{
		}
	}

}
