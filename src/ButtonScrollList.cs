/*
 * Snaps a vertical ScrollRect to one of four stops. When the content is pulled past its top, it
 * arms the pull-to-refresh flag on ButtonScrollListHP. Dragging suspends the snap, releasing picks
 * the nearest stop, and Update then eases toward that stop each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ButtonScrollList : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler {

	private static ButtonScrollList Instance;
	private ScrollRect scrollRect;
	/// <summary>
	/// Starts at 1, the top of the content, so the list eases to the top before any drag.
	/// </summary>
	private float targetVerticalPosition = 1;
	private bool isDraging;
	private bool isUpDateCom;

	private float[] pageArray = new float[] { 0, 0.333f, 0.666f, 1f};
	public float smoothSpeed = 4;
	public static ButtonScrollList GetInstance
	{
		get{ return Instance; }
	}

	public bool isTime;
	private float currentTime;        //每次当前的时间
	public int maxIndex;
	void Awake()
	{
		Instance = this;
		isUpDateCom = false;
		isTime = false;
	}
	void Start(){

		scrollRect = GetComponent<ScrollRect>();
		// 添加监听的事件
		this.scrollRect.onValueChanged.AddListener(Vect2Listemer);
	}
	public void Vect2Listemer(Vector2 vector2)
	{
		// The listener receives the normalized position, and a y above 1 means the content is
		// pulled past its top edge.
		if (vector2.y > 1f) {
			ButtonScrollListHP.GetInstance.isTime = true;

		}
	}
	void Update(){
		if (!isDraging) {

			// Each frame Lerp moves Time.deltaTime * smoothSpeed of the remaining gap. At 60 fps
			// and speed 4, that is about 0.067 of the gap.
			scrollRect.verticalNormalizedPosition =Mathf.Lerp(scrollRect.verticalNormalizedPosition, targetVerticalPosition, Time.deltaTime * smoothSpeed);

		}
	}

	IEnumerator ReLoadGame()
	{
		yield return new WaitForSeconds (2);
		foreach (Transform tf in this.gameObject.transform.GetChild(1)) 
		{
			Destroy (tf.gameObject);
		}
		// 调用的重载函数  用GetImg脚本函数重新开始加载方法 不需要用这个重载  只需要重新清空列表再重新调用一遍方法即可，黑屏的问题应用get。child把imgposition里面的img设上true
		GetImgsFromInterface.GetInstance.ReloadEffs();
		this.transform.GetChild(0).gameObject.SetActive(false);
	}

	//------------------------------------------垂直滑动事件------------------------

	public void OnBeginDrag(PointerEventData eventData)
	{
		isDraging = true;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isDraging = false;
		float ver = scrollRect.verticalNormalizedPosition;
		// The nearest stop wins, and the strict < keeps the lower index on a tie.
		int targetIndex = 0;
		float distance = Mathf.Abs(pageArray[targetIndex] - ver);
		for (int i = 1; i < pageArray.Length; i++)
		{
			float temp = Mathf.Abs(pageArray[i] - ver);
			if (temp < distance)
			{
				targetIndex = i;
				distance = temp;
			}
		}

		targetVerticalPosition = pageArray[targetIndex];
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

}
