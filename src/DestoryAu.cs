/*
 * Removes every AudioSource on the object when it starts. The sources are first collected into a
 * list and their types printed, then each is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestoryAu : MonoBehaviour {
	void Start () {
		RemoveTest();

        
    }

    /// <summary>
    /// 创建一个List并把挂在该gameObject上的AudioSource挂载到List上，然后打印每个组件的类型，再循环List的时候
    /// 摧毁从开始到结尾的每个组件;
    /// </summary>
    public void RemoveTest()
    {
        List<AudioSource> list = new List<AudioSource>();
        foreach (var item in this.gameObject.GetComponents<AudioSource>())
        {
            list.Add(item);
            print(item.GetType());
        }
        foreach (var item in list)
        {
            Destroy(item);
        }

    }
}
