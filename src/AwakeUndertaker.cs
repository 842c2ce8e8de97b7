/*
 * Walks a character to clicked ground points with iTween and plays a combo animation on arrival.
 * clickPosition is the shared target. Clicks set it, arrival snaps it to the current position, and
 * every frame hands it to iTween.MoveTo.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwakeUndertaker : MonoBehaviour
{

    private Animation anim;

    private Vector3 clickPosition;

    private float dis;

    // Use this for initialization
    void Start()
    {
        anim = transform.gameObject.transform.GetComponent<Animation>();

        clickPosition = transform.position;

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit mhit;

            Physics.Raycast(mRay, out mhit);

            // When the ray hits nothing, mhit.collider is null and reading its tag throws. The
            // empty catch drops that, and the target stays unchanged.
            try
            {
                if (mhit.collider.tag == "Ground")
                {

                    Vector3 hitPoint = mhit.point;

                    // The current y is kept so the character stays level and LookAt does not tilt
                    // it.
                    clickPosition = new Vector3(hitPoint.x, transform.position.y, hitPoint.z);

                    transform.LookAt(clickPosition);

                }
            }
            catch
            {

            }

            // "walk" plays on every click, including clicks that miss the ground.
            anim.Play("walk");
        }
        else
        {
            // While the character stands on clickPosition the distance is 0. This branch then runs
            // on every frame without a press and calls Play("2HitCombo") each time.
            if ((dis = Vector3.Distance(this.gameObject.transform.position, clickPosition)) < 1f)
            {
                anim.Play("2HitCombo");

                clickPosition = this.gameObject.transform.position;
            }

        }

        iTween.MoveTo(this.gameObject, clickPosition, 20f);

    }
}
