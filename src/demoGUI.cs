using UnityEngine;

public class demoGUI : MonoBehaviour
{
    public GameObject[] explosions;

    void OnGUI()
    {
        // Integer division splits the list: with 5 prefabs, the first 2 go left and the last 3 go
        // right.
        for (int i = 0; i < explosions.Length / 2; i++)//we have 2 buttons on the left for explosions wich are the 2 firsts explosions on the list in the inspector
        {
            GUI.color = new Color(1f, 0.75f, 0.50f);//color of the button
            if (GUI.Button(new Rect(10, 10 + i * 30f, 100f, 20f), explosions[i].name))//creation of the button with the name of the prefab
            {
                // Every explosion spawns at (0, 2, 0) with no rotation.
                Instantiate(explosions[i], new Vector3(0, 2, 0), Quaternion.identity);//the instanciation of the explosion with its position and detection of the rotation
            }
        }
        // Row index for the right column, so it starts at the top like the left one.
        int k = 0;
        for (int i = explosions.Length / 2; i < explosions.Length; i++)   // we have 2 buttons on the right for explosions wich are the 2 last explosions on the list in the inspector
        {
            GUI.color = new Color(1f, 0.75f, 0.50f);
            if (GUI.Button(new Rect(Screen.width - 120, 10 + k * 30f, 100f, 20f), explosions[i].name))   //creation dynamicly of the 2 buttons on the right
            {
                Instantiate(explosions[i], new Vector3(0, 2, 0), Quaternion.identity);  //the instanciation of the explosion with its position and detection of the rotation
            }
            k++;
        }

    }
}
