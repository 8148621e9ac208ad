// Path follwing script.
using UnityEngine;

public class EnemyPatrol : MonoBehaviour {
    
	 public bool patrol;
	 public GameObject[] wayPoints;
	 public float waypointStayTime =2.0f;
	 public float patrolSpeed =2.0f;
	 	private int index = 0;
	      float  stopTime;//At a point how much time enemy wait
		EnemyAI enemyAI;

		// Use this for initialization
		void  Start  (){
		 enemyAI = GetComponent<EnemyAI>();
		 stopTime = Time.time;
		}
		

		//Walking path for enemy
		public void DoPatrol(){
			// With a missing or empty waypoint list, patrolling turns itself off for good.
			if(wayPoints == null || wayPoints.Length == 0 ||!wayPoints[index])
			{
				patrol =false;
				return;
			}
			if(Time.time >stopTime)
			{
				
				enemyAI.anim.UpdateAnimation(AnimationType.walk);
				enemyAI.navMeshAgent.destination = wayPoints[index].transform.position;
				enemyAI.navMeshAgent.stoppingDistance =0.1f;
				enemyAI.navMeshAgent.speed=patrolSpeed;
				// Only horizontal distance counts, because waypoints may sit above or below the
				// agent; 0.2 because the agent halts at its stopping distance of 0.1.
				if(Vector3.Distance(wayPoints[index].transform.position,new Vector3(transform.position.x,wayPoints[index].transform.position.y,transform.position.z))<0.2f)
				{
					// Wraps around, e.g. with 3 waypoints the order is 0, 1, 2, 0, and waits
					// waypointStayTime at each.
					index = (++index)%wayPoints.Length;
					stopTime = Time.time +waypointStayTime;
				}
			}
			else
			{
				enemyAI.anim.UpdateAnimation(AnimationType.idle);
			}
		}

		/// <summary>
		/// Returns true once within 0.5 units horizontally; the speed it works out is not applied.
		/// </summary>
		bool MoveTowards  ( Vector3 position ){
			Vector3 target = position - transform.position;
			target.y = 0;
			if(target.magnitude <0.5f)
				return true;
		
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target), 3.0f * Time.deltaTime);
			transform.eulerAngles = new Vector3 (0,transform.eulerAngles.y,0);
			Vector3 forward = transform.TransformDirection (Vector3.forward);
			float speed = Vector3.Dot (forward, target.normalized);
			speed = Mathf.Clamp01  (speed);
			target = forward * enemyAI.chaseSpeed * speed;
			return false;
		}

		//Roate towards the player 
		
		public void RotateTowards ( Vector3 position ){
		
			Vector3 target = position - transform.position;
			target.y = 0;
			if  (target.magnitude < 0.01f){
				return;
			}
		
			// Rotate towards the player
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target),
				Time.deltaTime * 5.0f);
		
			// Always ensure we only rotate around y. This is only needed
			// for the initial update of the rotation.
			transform.eulerAngles = new Vector3 (0,transform.eulerAngles.y,0);
		}
}
