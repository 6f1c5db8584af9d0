/*
 * Catches pointer events on an overlay inside a file browser window. A click goes to the browser's
 * disabled-window listener, which is looked up once in Start from the parent SfbWindow. The empty
 * down, up and drag handlers make this object the handler for those events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DorleRen.FileBrowser
{
	public class SfbDisabledWindowOverlay : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		/// <summary>
		/// Whole FileBrowser controller MonoBehaviour
		/// </summary>
		private SfbInternal fileBrowser;

		void Start()
		{
			fileBrowser = GetComponentInParent<SfbWindow>().fileBrowser;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
		}

		public void OnPointerUp(PointerEventData eventData)
		{
		}

		public void OnDrag(PointerEventData eventData)
		{
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			this.fileBrowser.ListenerDisabledWindowPanel();
		}
	}
}
