/*
 * A snapping vertical list like ButtonScrollListHP, but its pull-to-refresh rebuilds the list
 * contents instead of reloading the scene. A pull past the top while isTime is set flags a reload.
 * Update then starts ReLoadGame once, clears isTime and calls
 * EffBtnType_Ctrl.GetInstance.SetActive(false). After two seconds the coroutine destroys the
 * entries under the second child, calls GetImgsFromInterface.ReloadEffs and hides the first child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ButtonScrollListTX : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler {

	private static ButtonScrollListTX Instance;
	private ScrollRect scrollRect;
	private float targetVerticalPosition = 1;
	private bool isDraging;
	private bool isUpDateCom;

	private float[] pageArray = new float[] { 0, 0.333f, 0.666f, 1f};
	public float smoothSpeed = 4;
	public static ButtonScrollListTX GetInstance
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
		// Unlike ButtonScrollList, this listener also needs isTime, which
		// BottomBtnCtrl.ColorChangeBtn sets. Without it, a pull past the top does nothing and
		// clears any pending request.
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
			StartCoroutine (ReLoadGame ());
			isUpDateCom = false;
			isTime = false;
			// The category buttons are locked (not interactable) while the list reloads.
			EffBtnType_Ctrl.GetInstance.SetActive(false);
		}
	}

	IEnumerator ReLoadGame()
	{
		yield return new WaitForSeconds (2);
		// Destroy only queues removal until the end of the frame, so the old entries are still
		// children while ReloadEffs runs in the same frame.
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
		int targetIndex = 0;
		// The strict comparison makes ties keep the lower index.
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
