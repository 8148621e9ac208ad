using UnityEngine;

public class EnemySight : MonoBehaviour {
    
		 public  float fieldOfViewAngle = 110.0f;//Giving Field of view for enemy
		[HideInInspector] public bool playerInSight;//Can enemey see the player
		[HideInInspector] public Vector3 personalLastSighting;//Last position of player when enemy is active
		
		EnemyAI enemyAI;

		// Use this for initialization
		void  Start  (){
			enemyAI = GetComponent<EnemyAI>();
		}
		

		//Check for player in sight and attack able distance
		public bool isPlayerInsight(){	
		
		 	playerInSight = false;
			Vector3 direction = enemyAI.Player.position - ( transform.position + enemyAI.GetEyeHeight () );
		  	float angle = Vector3.Angle (direction, transform.forward);
			RaycastHit hit;
		
		
		
		  	// Half of fieldOfViewAngle on each side of forward, so 110 means 55°. The ray must
		  	// reach the Player within attackDistance without anything in between.
		  	if ( angle < fieldOfViewAngle * 0.5f && Physics.Raycast (transform.position+enemyAI.GetEyeHeight() , direction.normalized, out hit, enemyAI.attackDistance)&&hit.transform.tag=="Player")
		    {
		        playerInSight = true;
					personalLastSighting = hit.transform.position;
		     }
		
							
			return playerInSight;
		}

}
