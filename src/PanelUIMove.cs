/*
 * Lets the user drag a panel (this object's parent) within its grandparent by this handle.
 * OnPointerDown stores the offset from the pointer to the panel's anchored position. OnDrag places
 * the panel at the pointer plus that offset and clamps it to the static min and max.
 * Lab3D.isMouseCtrlButton is raised on press and during drag and cleared when the drag ends.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;

internal class PanelUIMove : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
	public Vector2 offset;

	public Vector2 movePos;

	/// <summary>
	/// Static, so one pair of bounds applies to every instance.
	/// </summary>
	public static Vector2 min;

	public static Vector2 max;

	private RectTransform traPrtPrtRect;

	private RectTransform traPrtRect;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (traPrtPrtRect == null)
		{
			traPrtPrtRect = transform.parent.parent.GetComponent<RectTransform>();
		}
		if (traPrtRect == null)
		{
			traPrtRect = transform.parent.GetComponent<RectTransform>();
		}
		// An offset within half the panel's size is kept; otherwise it is recomputed from the
		// drag's start point. For example, a panel 400 wide keeps offsets with |x| under 200.
		bool outside = offset.x <= -traPrtRect.sizeDelta.x / 2f || offset.x >= traPrtRect.sizeDelta.x / 2f || offset.y <= -traPrtRect.sizeDelta.y / 2f || offset.y >= traPrtRect.sizeDelta.y / 2f;
		if (outside && RectTransformUtility.ScreenPointToLocalPointInRectangle(traPrtPrtRect, eventData.position, eventData.pressEventCamera, out offset))
		{
			offset = traPrtRect.anchoredPosition - offset;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnDrag(PointerEventData eventData)
	{
		// If the point cannot be mapped, the panel keeps its last position but is still clamped
		// below.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(traPrtPrtRect, eventData.position, eventData.pressEventCamera, out movePos))
		{
			traPrtRect.anchoredPosition = movePos + offset;
		}
		Lab3D.isMouseCtrlButton = true;
		if (traPrtRect.anchoredPosition.x <= min.x)
		{
			traPrtRect.anchoredPosition = new Vector2(min.x, traPrtRect.anchoredPosition.y);
		}
		else if (traPrtRect.anchoredPosition.x >= max.x)
		{
			traPrtRect.anchoredPosition = new Vector2(max.x, traPrtRect.anchoredPosition.y);
		}
		if (traPrtRect.anchoredPosition.y <= min.y)
		{
			traPrtRect.anchoredPosition = new Vector2(traPrtRect.anchoredPosition.x, min.y);
		}
		else if (traPrtRect.anchoredPosition.y >= max.y)
		{
			traPrtRect.anchoredPosition = new Vector2(traPrtRect.anchoredPosition.x, max.y);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnEndDrag(PointerEventData eventData)
	{
		Lab3D.isMouseCtrlButton = false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnPointerDown(PointerEventData eventData)
	{
		// Caches the panel and grandparent rects on first use; OnDrag reads them without checking.
		if (traPrtPrtRect == null)
		{
			traPrtPrtRect = transform.parent.parent.GetComponent<RectTransform>();
		}
		if (traPrtRect == null)
		{
			traPrtRect = transform.parent.GetComponent<RectTransform>();
		}
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(traPrtPrtRect, eventData.position, eventData.pressEventCamera, out offset))
		{
			// Panel position minus pointer position in the grandparent's space, so the grabbed
			// point stays under the pointer while dragging.
			offset = traPrtRect.anchoredPosition - offset;
		}
		Lab3D.isMouseCtrlButton = true;
	}
}
