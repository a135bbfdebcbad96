/*
 * Handles the drag-and-release shot: a touch that reaches the zone spawns a ball and an aiming
 * gradient, dragging rotates and stretches the gradient, and lifting the finger launches the ball
 * away from the finger. Start sizes and places the four borders and corner markers around the zone
 * and records where the level's preset balls begin. Each new shot clears the goal flags and
 * returns the preset balls to those points. The inastiate flag tracks whether a shot is in
 * progress, so FixedUpdate sends touches to spawn, drag or release.
 */
using UnityEngine;

public class touch_controller : MonoBehaviour {
	Vector3 fingerPos;
	public Transform ball_prefab;
	public Transform gradint_prefab;
	public Transform[] border;
	public Transform[] angle_transform;
	public GameObject zone;
	public float angle_delta;
	Transform ball;
	Transform gradient;
	bool inastiate = false;
	/// <summary>
	/// Negative so the launch points away from the finger: a finger 1 unit left of the ball gives a
	/// velocity of 4 to the right.
	/// </summary>
	float power_scale=-4f;
	float angle;
	Quaternion rotation ;
	float gradient_lenght;
	float zone_size_x;
	float zone_size_y;
	public bool no_gravity;
	GameObject goal_box;
	GameObject[] secondary_goal_box;
	public GameObject[] balls;
	public Vector2[] balls_pos;
	bool complete_from_begining;
	// Use this for initialization
	void Start ()
	{
		goal_box = GameObject.Find("goal_box");
		// Captures the goal's starting flag so instiate_ball leaves a goal that begins complete
		// untouched.
		complete_from_begining = goal_box.GetComponent<goalBox_cs>().complete;
		secondary_goal_box = GameObject.FindGameObjectsWithTag("goal_box");
		// World size is scale times collider size, e.g. scale 2 and size 3 give 6.
		zone_size_x = zone.transform.localScale.x * zone.GetComponent<BoxCollider2D> ().size.x ;
		zone_size_y = zone.transform.localScale.y * zone.GetComponent<BoxCollider2D> ().size.y ;
		// Borders 0 to 3 are placed at the top, bottom, right and left edge centres.
		border [0].position = new Vector2 (zone.transform.position.x, (zone_size_y / 2) + zone.transform.position.y);
		border [1].position = new Vector2 (zone.transform.position.x, (-zone_size_y / 2) + zone.transform.position.y);
		border [2].position = new Vector2 (zone.transform.position.x + (zone_size_x / 2), zone.transform.position.y);
		border [3].position = new Vector2 (zone.transform.position.x + (-zone_size_x / 2), zone.transform.position.y);

		angle_transform [0].position = new Vector2 (-angle_delta+(zone_size_x / 2) + zone.transform.position.x, -angle_delta+(zone_size_y / 2) + zone.transform.position.y);
		angle_transform [1].position = new Vector2 (angle_delta+(-zone_size_x / 2) + zone.transform.position.x, angle_delta+(-zone_size_y / 2) + zone.transform.position.y);
		angle_transform [2].position = new Vector2 (angle_delta+(-zone_size_x / 2) + zone.transform.position.x, -angle_delta+(zone_size_y / 2) + zone.transform.position.y);
		angle_transform [3].position = new Vector2 (-angle_delta+(zone_size_x / 2) + zone.transform.position.x, angle_delta+(-zone_size_y / 2) + zone.transform.position.y);

		// Corner markers 0 and 3 sit on the inner side of the right border, 2 and 1 on the inner
		// side of the left, at the inner edges of the top and bottom borders.
		angle_transform [0].position = new Vector2 (border[2].position.x-border[2].gameObject.GetComponent<BoxCollider2D>().size.x/2+border[2].gameObject.GetComponent<BoxCollider2D>().offset.x, border[0].position.y - border[0].gameObject.GetComponent<BoxCollider2D>().size.y/2 );
		angle_transform [3].position = new Vector2 (angle_transform [0].position.x, -0.02f+border[1].position.y + border[1].gameObject.GetComponent<BoxCollider2D>().size.y/2 );

		angle_transform [2].position = new Vector2 (-0.04f+border[3].position.x + border[3].gameObject.GetComponent<BoxCollider2D>().size.x/2 -  border[3].gameObject.GetComponent<BoxCollider2D>().offset.x, angle_transform [0].position.y );
		angle_transform [1].position = new Vector2 (-0.04f+border[3].position.x + border[3].gameObject.GetComponent<BoxCollider2D>().size.x/2 -  border[3].gameObject.GetComponent<BoxCollider2D>().offset.x,  angle_transform [3].position.y );
		foreach (Transform go in border) {
			Vector2 size = go.GetComponent<BoxCollider2D> ().size;
		// A border wider than tall is stretched to the zone width less 0.18, otherwise to the zone
		// height; e.g. a 6 wide zone and a 1 wide collider give scale 5.82.
		if (size.x > go.GetComponent<BoxCollider2D> ().size.y)
				go.localScale = new Vector2 ((zone_size_x-0.18f)/ go.GetComponent<BoxCollider2D> ().size.x , go.localScale.y);
			else
				go.localScale = new Vector2 (go.localScale.x , zone_size_y/ go.GetComponent<BoxCollider2D> ().size.y);
				
				
		}
		rotation = Quaternion.identity;

		if (balls.Length > 0) {
			// Start positions are kept so each new shot can put the preset balls back.
			balls_pos=new Vector2[balls.Length];
			for (int i=0; i<balls.Length; i++) {
				balls_pos[i]=balls[i].transform.position;
			}
		}


		gradient_lenght = gradint_prefab.gameObject.GetComponent<BoxCollider2D>().size.y*gradint_prefab.localScale.y;
	}
	// Update is called once per frame
	void FixedUpdate ()
	{

		// Only the first touch is read.
		if (Input.touchCount > 0) {
			fingerPos = Input.GetTouch (0).position;
			// While no shot is active each step re-tests the zone, so a touch dragged into the
			// zone also starts one.
			if (!inastiate) {
				if (is_insaide()) {
					instiate_ball ();
				}
			} else {
				draging ();
			}
		} else if (inastiate) {
			un_instiate_ball ();
		}
	}

	void instiate_ball()
	{
		// Cleared so the new shot must reach the goals again.
		if(!complete_from_begining)
		goal_box.GetComponent<goalBox_cs> ().complete= false;
		foreach (GameObject gb in secondary_goal_box) {
			gb.GetComponent<secondary_goal_box> ().complete= false;
		}
		// Removes the previous shot's ball and gradient, which are always created together.
		if (gradient != null) {
			Destroy (gradient.gameObject);
			Destroy (ball.gameObject);
		}
		inastiate = true;
		ball = Instantiate (ball_prefab);
		gradient = Instantiate (gradint_prefab);
		ball.position = new Vector2 (Camera.main.ScreenToWorldPoint (fingerPos).x, Camera.main.ScreenToWorldPoint (fingerPos).y);
		gradient.position = ball.position;
		if (no_gravity) {
			ball.gameObject.GetComponent<Rigidbody2D>().gravityScale=0;
		}
		if (balls.Length > 0){
			for(int i=0;i<balls.Length;i++){
				// Each preset ball is returned to its recorded start and stopped.
				balls[i].GetComponent<Rigidbody2D>().isKinematic=true;
				balls[i].transform.position=balls_pos[i];
				balls[i].GetComponent<Rigidbody2D>().velocity=new Vector2(0f,0f);
				balls[i].GetComponent<Rigidbody2D>().AddTorque(0f);
				balls[i].GetComponent<Rigidbody2D>().isKinematic=false;
			}
		}
	}
	void un_instiate_ball()
	{
		inastiate = false;
		// Velocity is power_scale times the finger-to-ball offset: a finger 1 unit above the ball
		// gives (0, -4).
		ball.gameObject.GetComponent<Rigidbody2D> ().isKinematic=false;
		ball.gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (power_scale*(Camera.main.ScreenToWorldPoint (fingerPos).x - ball.position.x), power_scale*(Camera.main.ScreenToWorldPoint (fingerPos).y - ball.position.y));
	}

	void draging()
	{
		// Unsigned angle from straight down to the finger, 0 to 180, negated when the finger is
		// left of the ball; a finger to the right gives 90, to the left -90.
		angle = Vector3.Angle (new Vector3 (0, -1, 0), new Vector3 (Camera.main.ScreenToWorldPoint (fingerPos).x - ball.position.x, Camera.main.ScreenToWorldPoint (fingerPos).y - ball.position.y, 0));
		if (ball.position.x >Camera.main.ScreenToWorldPoint (fingerPos).x)
			angle *= -1;
		rotation.eulerAngles = new Vector3 (0, 0, angle);
		gradient.rotation = rotation;
		// h is the finger-to-ball distance; the unparented gradient is stretched to span 2h, e.g.
		// distance 1.5 and collider height 0.5 give a scale of 6.
		float  h = Mathf.Pow (Mathf.Pow (Camera.main.ScreenToWorldPoint (fingerPos).x - ball.position.x, 2) + Mathf.Pow (Camera.main.ScreenToWorldPoint (fingerPos).y - ball.position.y, 2), 0.5f);
		gradient.localScale = new Vector2 (gradient.localScale.x, 2*h/(gradint_prefab.gameObject.GetComponent<BoxCollider2D>().size.y));
	}

	bool is_insaide()
	{
		Vector2 clickPos = new Vector2 (Camera.main.ScreenToWorldPoint (fingerPos).x, Camera.main.ScreenToWorldPoint (fingerPos).y);
		// Axis-aligned bounds test against the zone's half sizes; a point exactly on the edge
		// counts as outside.
		if (Mathf.Abs (clickPos.x - zone.transform.position.x) < zone_size_x / 2) {
			if (Mathf.Abs (clickPos.y - zone.transform.position.y) < zone_size_y / 2) {
				return true;
			}
		}
		return false;
	}

}
