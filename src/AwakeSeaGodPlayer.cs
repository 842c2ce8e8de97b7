/*
 * Plays legacy Animation clips on a clicked character and falls back to idle. Update cross-fades
 * to "idle" over 2 seconds whenever no clip is playing. OnMouseDown runs when this object's
 * collider is clicked.
 */
using UnityEngine;

public class AwakeSeaGodPlayer : MonoBehaviour
{
    private Animation anim;
    int index;

    // Use this for initialization
    void Start()
    {
        anim = transform.gameObject.transform.GetComponent<Animation>();
    }


    // Update is called once per frame
    void Update()
    {
        if (!anim.isPlaying)
        {
            anim.CrossFade("idle", 2f);
        }

    }


    private void OnMouseDown()
    {

        // Random.Range(0, 9) yields 0 to 8, so each of the nine clips has a 1-in-9 chance and
        // default is never reached. Play starts the chosen clip directly, with no fade.
        index = Random.Range(0, 9);
        switch (index)
        {
            case 0:
                anim.Play("skill_1");
                break;
            case 1:
                anim.Play("skill_2");
                break;
            case 2:
                anim.Play("skill_3");
                break;
            case 3:
                anim.Play("skill_4");
                break;
            case 4:
                anim.Play("skill_5");
                break;
            case 5:
                anim.Play("skill_6");
                break;
            case 6:
                anim.Play("skill_7");
                break;
            case 7:
                anim.Play("hit");
                break;
            case 8:
                anim.Play("hitground");
                break;
            default:
                break;
        }


    }
}
