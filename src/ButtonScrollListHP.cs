/*
 * The same snapping vertical list, plus a pull-to-refresh that reloads the whole active scene. The
 * listener requests a reload only when the content is pulled past its top while isTime is set.
 * Update then starts ReLoadGame once and clears isTime, so another reload needs isTime set again
 * from outside, as BottomBtnCtrl.ColorChangeBtn and ButtonScrollList's listener do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ButtonScrollListHP : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler {

	private static ButtonScrollListHP Instance;
	private ScrollRect scrollRect;
	private float targetVerticalPosition = 1;
	private bool isDraging;
	private bool isUpDateCom;

	private float[] pageArray = new float[] { 0, 0.333f, 0.666f, 1f};
	public float smoothSpeed = 4;
	public static ButtonScrollListHP GetInstance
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
		Debug.Log ("二维坐标：：；" + vector2.x+"----------------"+vector2.y);
		Debug.Log ("IsTime"+isTime);
		// Any value change that fails either condition clears the pending request, so the last
		// change before Update decides whether a reload starts.
		if (vector2.y > 1f && isTime) {
			Debug.Log ("IsTime"+isTime);
			this.transform.GetChild (0).gameObject.SetActive (true);
			isUpDateCom = true;
			Debug.Log ("坐标监听：：："+isUpDateCom);
			Debug.Log ("二维坐标：：；" + vector2.x+"----------------"+vector2.y);
		} 
		else 
		{
			isUpDateCom = false;
		}
	}
	void Update(){
		if (!isDraging) {

			scrollRect.verticalNormalizedPosition =Mathf.Lerp(scrollRect.verticalNormalizedPosition, targetVerticalPosition, Time.deltaTime * smoothSpeed);

		}
		//到时间了，需要跳转页面并发送请求
		if (isUpDateCom) {
			Debug.Log ("执行加载的方法-----------------------------");
			// Clearing both flags right after starting the coroutine keeps later frames from
			// starting a second one while the first waits.
			StartCoroutine (ReLoadGame ());
			isUpDateCom = false;
			isTime = false;
		}
	}

	IEnumerator ReLoadGame()
	{
		yield return new WaitForSeconds (2);
		this.transform.GetChild(0).gameObject.SetActive(false);
		// After the 2-second wait, the first child is hidden and the current scene is loaded again
		// by its build index.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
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
		int targetIndex = 0;
		// For example, a release at 0.5 is 0.167 from 0.333 and 0.166 from 0.666, so the list
		// snaps to 0.666.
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
