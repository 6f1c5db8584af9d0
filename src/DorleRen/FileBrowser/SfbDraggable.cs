/*
 * Lets a UI element be dragged with the pointer. Pointer down records the screen position. Each
 * drag converts the old and new positions into the element's local space and shifts its anchored
 * position by the difference, but only while the pointer lies inside the parent canvas rect.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DorleRen.FileBrowser
{
	public class SfbDraggable : MonoBehaviour, IDragHandler, IPointerDownHandler
	{
		private RectTransform rectTransform;
		private RectTransform canvasRectTransform;

		private Vector2 lastPointerPosition = Vector2.zero;

		public void Start()
		{
			rectTransform = transform as RectTransform;
			canvasRectTransform = GetComponentInParent<Canvas>().transform as RectTransform;
		}

		public void OnDrag(PointerEventData data)
		{
			if (rectTransform == null)
				return;

			Vector2 curPos;
			// Both the current and previous screen points go through the same rect and camera, so
			// their difference is a movement in local units.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.position, data.pressEventCamera, out curPos);
			Vector2 oldPos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, this.lastPointerPosition, data.pressEventCamera, out oldPos);

			var deltaPos = curPos - oldPos;

			Vector2 curMousePos; 
			RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, data.position, data.pressEventCamera, out curMousePos);
			// Outside the canvas rect the move is skipped, but the last position still updates, so
			// coming back inside does not jump.
			if (canvasRectTransform.rect.Contains(curMousePos, true))
			{
				rectTransform.anchoredPosition += deltaPos;
			}


			this.lastPointerPosition = data.position;
		}

		public void OnPointerDown(PointerEventData data)
		{
			this.lastPointerPosition = data.position;
		}
	}
}
