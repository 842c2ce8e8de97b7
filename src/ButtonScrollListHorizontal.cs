/*
 * Snaps a horizontal ScrollRect to four stops, either after a drag ends or when a MoveToPage
 * method is called. It eases toward the chosen stop every frame the user is not dragging.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonScrollListHorizontal: MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	private ScrollRect scrollRect;
	/// <summary>
	/// Defaults to 0, so the list eases to the leftmost stop until another stop is chosen.
	/// </summary>
	private float targetHorizontalPosition;
	private bool isDraging;

	private float[] pageArray = new float[] { 0, 0.333f, 0.666f, 1f};
	public float smoothSpeed = 4;

	void Start(){
		scrollRect = GetComponent<ScrollRect>();
	}

	// Update is called once per frame
	void Update ()
	{
		if (!isDraging) 
		{
			// Skipped while dragging so the easing does not pull against the finger.
			scrollRect.horizontalNormalizedPosition =Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetHorizontalPosition, Time.deltaTime * smoothSpeed);
		}
	}

	//-------------------------------------------水平滑动事件---------------


	public void OnBeginDrag(PointerEventData eventData)
	{
		isDraging = true;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isDraging = false;
		Vector2 finalPos = scrollRect.normalizedPosition;
		Debug.Log (finalPos);
		float hor = scrollRect.horizontalNormalizedPosition;
		int targetIndex = 0;
		// Picks the stop closest to where the drag was released. The loop starts at 1 because
		// index 0 seeds the best distance.
		float distance = Mathf.Abs(pageArray[targetIndex] - hor);
		for (int i = 1; i < pageArray.Length; i++)
		{
			float temp = Mathf.Abs(pageArray[i] - hor);
			if (temp < distance)
			{
				targetIndex = i;
				distance = temp;
			}
		}

		targetHorizontalPosition = pageArray[targetIndex];
	}



	public void MoveToPage1(bool isOn)
	{
		// Only a true argument moves the target; a call with false leaves the current stop in
		// place.
		if (isOn) 
		{
			targetHorizontalPosition = pageArray[0];
		}
	}

	public void MoveToPage2(bool isOn)
	{
		if (isOn) 
		{
			targetHorizontalPosition = pageArray[1];
		}
	}

	public void MoveToPage3(bool isOn)
	{
		if (isOn) 
		{
			targetHorizontalPosition = pageArray[2];
		}
	}

	public void MoveToPage4(bool isOn)
	{
		if (isOn) 
		{
			targetHorizontalPosition = pageArray[3];
		}
	}

	public void MoveToPage5(bool isOn)
	{
		// MoveToPage5 through MoveToPage8 all target the last stop, 1, as MoveToPage4 does.
		if (isOn) 
		{
			targetHorizontalPosition = pageArray[3];
		}
	}
	public void MoveToPage6(bool isOn)
	{
		if (isOn) 
		{
			targetHorizontalPosition = pageArray[3];
		}
	}
	public void MoveToPage7(bool isOn)
	{
		if (isOn) 
		{
			targetHorizontalPosition = pageArray[3];
		}
	}
	public void MoveToPage8(bool isOn)
	{
		if (isOn) 
		{
			targetHorizontalPosition = pageArray[3];
		}
	}


	public void OnDrag(PointerEventData eventData)
	{
	}

}
