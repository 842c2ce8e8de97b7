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

    private float tmepDistance;
    private float tempTime;
    private float riseTime;
    private float downTime;

    private float tempTan;
    private double hu;

    AudioSource sound;

    // Use this for initialization
    void Start () {  

        tmepDistance = Vector3.Distance(transform.position, target.transform.position);
        tempTime = tmepDistance / speed;

        riseTime = downTime = tempTime / 2;

        verticalSpeed = g * riseTime;

        transform.LookAt(target.transform.position);
        tempTan = verticalSpeed / speed;
        hu = Mathf.Atan(tempTan);

        angle = (float)(57.29577791868205 * hu);

        transform.eulerAngles = new Vector3(-angle, transform.eulerAngles.y, transform.eulerAngles.z);

        angleSpeed = angle / riseTime;      

        moveDirection = target.transform.position - transform.position;

    }

    void OnMouseDown()
    {
        drawing = true;

    }

    float time;

    float test;

    float testAngle;

    // Update is called once per frame
    void Update () {

        if (drawing) 
        {

            time += Time.deltaTime;
            test = verticalSpeed - g * time;
            transform.Translate(moveDirection.normalized * speed * Time.deltaTime, Space.World);
            transform.Translate(Vector3.up * test * Time.deltaTime, Space.World);

            testAngle = -angle + angleSpeed * time;
            transform.eulerAngles = new Vector3(testAngle, transform.eulerAngles.y, transform.eulerAngles.z);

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
