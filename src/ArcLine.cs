using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArcLine : MonoBehaviour {

	public Transform target;
	public bool useTimedelta = false;
	public bool calculateInAsync = false;
	public bool startMovingAfterCalculation = false;


	//Set firing Angle
	public float firingAngle = 45.0f;

	public float gravity = 9.8f;

	//Set Move Speed
	public float moveSpeed = 4.0f;

	public float constTime = 0.2f;

	// Store Calculated Waypoints
	private List<Vector3> flyPath = new List<Vector3> ();


	// Use this for initialization
	void Start () {

	}


	void OnDrawGizmos(){
		if (flyPath.Count > 0) {
			for (int i = 0; i < flyPath.Count - 1; i++) {
				Gizmos.color = Color.red;
				Gizmos.DrawLine (flyPath [i], flyPath [i + 1]);
			}
		}
	}


	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Space)) {
			CalculateTrajectory ();
		}
	}

	//Calculate Parabolic Flight Path
	public void CalculateTrajectory(){
		// Coroutine to calculate the path and optionally move the Projectile; a calculation or move
		// still running would write into or read the same path, so it is stopped first.
		StopAllCoroutines ();
		StartCoroutine (DoTrajectory ()); 
	}

	/// <summary>
	/// Returns the live list, which the next calculation clears and refills.
	/// </summary>
	public List<Vector3> GetTrajectoryPath(){
		return flyPath;
	}


	IEnumerator DoTrajectory(){

		//get Starting position of projectile
		Vector3 vStartPosition = transform.position;
		//distance to target
		float targetDistance = Vector3.Distance (vStartPosition, target.position);
		//Calculate initial Projectile Velocity
		float projectile_Velocity = targetDistance / (Mathf.Sin (2 * firingAngle * Mathf.Deg2Rad) / gravity);
		// Solve the Adjacent and Opposite sides of the target
		float Vx = Mathf.Sqrt (projectile_Velocity) * Mathf.Cos (firingAngle * Mathf.Deg2Rad);
		// projectile_Velocity is speed squared (d·g / sin 2θ), hence the square roots. E.g. d=10,
		// g=9.8, 45°: 98, speed ≈9.9, Vx≈7.0, flight ≈1.43 s, about 8 steps of constTime.
		float Vy = Mathf.Sqrt (projectile_Velocity) * Mathf.Sin (firingAngle * Mathf.Deg2Rad);
		Debug.Log (Vx);
		//Calculate flight Time to target
		float flightDuration = targetDistance / Vx;
		Debug.Log ("Flight Duration: " + flightDuration);

		float elapse_time = 0; 
		flyPath.Clear ();

		Vector3 waypoint = transform.position;

		while (elapse_time < flightDuration) {

			Vector3 newDir = (target.position - vStartPosition).normalized * Vx;
			// Without async, Time.deltaTime stays the same for every step in one frame.
			waypoint += newDir  * (useTimedelta ? Time.deltaTime : constTime);

			//move vertically 
			waypoint.y += (Vy - (gravity * elapse_time)) * (useTimedelta ? Time.deltaTime : constTime);

			// Time advances after the vertical step, so each step uses the vertical speed at its
			// start.
			elapse_time += (useTimedelta ? Time.deltaTime : constTime);

			//Store waypoint
			flyPath.Add (waypoint);

			if (calculateInAsync) {
				yield return null;
			}

		}

		if (startMovingAfterCalculation) {
			yield return StartCoroutine (RunPath ());
		}
	}


	IEnumerator RunPath (){

		int currentWaypoint = 0;

		while (currentWaypoint < flyPath.Count) {
			transform.position = Vector3.Lerp (transform.position, flyPath [currentWaypoint], Time.deltaTime * moveSpeed);
			// Lerp only approaches the waypoint, so a 0.2 tolerance lets the index advance.
			if (Vector3.Distance (transform.position, flyPath [currentWaypoint]) < 0.2f) {
				currentWaypoint++;
			}
			yield return null;
		}
	}
}
