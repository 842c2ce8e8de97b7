/*
 * Throws this object at target along an arc once it is clicked. Start derives a launch vertical
 * speed and pitch from the distance. Update moves the object along the line to the target at speed
 * while adding vertical motion under gravity g. Entering a trigger tagged "Pika" plays its sound
 * and destroys both objects after 3 s.
 */
using UnityEngine;

public class Throw : MonoBehaviour {

    public const float g = 9.8f;

    public float speed = 10;
    public GameObject target;

    private float verticalSpeed;
    private Vector3 moveDirection;

    private float angleSpeed;
    private float angle;

    private bool drawing = false;

    private float tempDistance;
    private float tempTime;
    private float riseTime;
    private float downTime;

    private float tempTan;
    private double hu;

    AudioSource sound;

    // Use this for initialization
    void Start () {  

        tempDistance = Vector3.Distance(transform.position, target.transform.position);
        // Flight time is distance over speed, split evenly into rise and fall. For example, 20
        // units at speed 10 gives 2 s, so riseTime is 1 s.
        tempTime = tempDistance / speed;

        riseTime = downTime = tempTime / 2;

        // Gravity cancels this vertical speed at the midpoint. With riseTime 1 s it is 9.8, and
        // 9.8·2 − 4.9·2² = 0 brings the object back level at the end.
        verticalSpeed = g * riseTime;

        transform.LookAt(target.transform.position);
        tempTan = verticalSpeed / speed;
        // Launch pitch is atan(vertical/horizontal), so atan(0.98) ≈ 44.4°, applied as a negative
        // X rotation. angleSpeed then turns the pitch to 0 at the apex and +44.4° on landing.
        hu = Mathf.Atan(tempTan);

        angle = (float)(Mathf.Rad2Deg * hu);

        transform.eulerAngles = new Vector3(-angle, transform.eulerAngles.y, transform.eulerAngles.z);

        angleSpeed = angle / riseTime;      

        // Fixed in Start, so the flight doesn't follow the target if it moves later.
        moveDirection = target.transform.position - transform.position;

    }

    void OnMouseDown()
    {
        drawing = true;

    }

    float time;

    float currentVerticalSpeed;

    float currentAngle;

    // Update is called once per frame
    void Update () {

        if (drawing) 
        {

            time += Time.deltaTime;
            // Vertical speed falls linearly and turns negative after riseTime.
            currentVerticalSpeed = verticalSpeed - g * time;
            transform.Translate(moveDirection.normalized * speed * Time.deltaTime, Space.World);
            transform.Translate(Vector3.up * currentVerticalSpeed * Time.deltaTime, Space.World);

            currentAngle = -angle + angleSpeed * time;
            transform.eulerAngles = new Vector3(currentAngle, transform.eulerAngles.y, transform.eulerAngles.z);

        }
	}

    void OnTriggerEnter(Collider col)
    {
        sound = gameObject.GetComponent<AudioSource>();



        if (col.tag == "Pika") {
            sound.Play ();

            Destroy (col.gameObject, 3.0f);
            Destroy (this.gameObject, 3.0f);
        } 

           
        
    }

}
