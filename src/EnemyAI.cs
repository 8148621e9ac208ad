/*
 * Runs one enemy's behaviour. While inactive, it patrols and activates on seeing the player or
 * coming within 3 units. Once active, it chases with the NavMeshAgent until within attackDistance,
 * then keeps attacking. Each frame, Update uses the agent's remaining path length as distance,
 * falling back to straight-line distance when that value is unreliable or while patrolling.
 * Activation spreads through AlarmNearbyEnemy, which messages GotActive to nearby colliders one
 * per second. Start caches sibling components and the spawn pose that the respawn methods restore.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(NavMeshAgent))]

public class EnemyAI : MonoBehaviour {
       	
			[SerializeField]private bool isActive;
			private  bool isDead = false;
			 public  GameObject colliderss; 
			 public  Transform Player;
			[HideInInspector] public  AnimationController anim;
		
			[HideInInspector] public  NavMeshAgent navMeshAgent;
			[HideInInspector] public  EnemyAttack enemyAttack;
		
			   EnemyPatrol enemyPatrol;
               EnemyCover enemyCover;
		
			[HideInInspector] public Vector3 position;
			[HideInInspector] public Quaternion rotation;
		
			[HideInInspector] public  bool goneOffline = false;
			[HideInInspector] public  float distance;
		
		
			 public  float chaseSpeed = 2.0f;
			 public  float attackDistance = 10.0f;	
			 public float listenDistance = 20.0f;
			 public LayerMask mask = 8192;//For sthpere overlapp
		
			 Vector3 eyeHeight = new Vector3 (0.0f, 2.0f, 0.25f);
		
				     /// <summary>
				     /// Latches false the first time Update attacks, so the enemy keeps attacking
				     /// rather than chasing again until UpdateRespawn resets it.
				     /// </summary>
				     private bool canChase = true;
	
		
    	// Use this for initialization
		void  Start ()
		{
		    Player = GameObject.FindGameObjectWithTag("Player").transform;
			anim =GetComponent<AnimationController>();
			enemyAttack = GetComponent<EnemyAttack>();
			enemyPatrol = GetComponent<EnemyPatrol>();
			enemyCover = GetComponent<EnemyCover>();
			navMeshAgent = GetComponent<NavMeshAgent>();
			CacheTransform();
		}
		
		// Update is called once per frame
		void  Update ()
		{
			// remainingDistance measures the agent's current path, which during patrol leads to a
			// waypoint rather than the player. It reads small or infinite when the path is done or
			// unknown, and those cases use straight-line distance instead.
			distance = navMeshAgent.remainingDistance;
			if(distance<0.5f||distance ==float.PositiveInfinity || enemyPatrol.patrol )
					distance = GetDistance();
		    if (isActive) 
			{
			
				if (distance < listenDistance) 
				{
						// Example with attackDistance 10 after waking (listenDistance 100): at 30
						// units the enemy chases; at 8 it attacks and canChase latches false.
						if (distance > attackDistance &&canChase == true) {
							chase ();
						} else {
							canChase = false;
							Attack ();
							Debug.Log ("Attack");
						}
				} else {
						Debug.Log ("Can't listen as distance is" + distance);
				}


			} else {
				if (enemyPatrol.patrol) {
						enemyPatrol.DoPatrol ();
				}
				
				bool detectedPlayer= CanSeePlayer();
				
					// && binds tighter than ||, so either a sighting inside attackDistance or any
					// position within 3 units wakes the enemy.
					if (distance < attackDistance && detectedPlayer || distance <3.0f) {//control because distance get errors while remaining

						GotActive (false);
					
					} else if (detectedPlayer) {
						
						GotActive ();
					}
			}
		}

		/// <summary>
		/// Dead or already awake enemies ignore alarms. Waking raises listenDistance to 100 so the enemy keeps
		/// tracking the player from far away; a direct sighting alarms a 20-unit radius, a relayed
		/// alarm only 5, which keeps the chain from spreading endlessly.
		/// </summary>
		public void GotActive(bool nearbyOnly = false)
		{
			if (!isDead && !isActive) 
			{
				isActive = true;
				enemyPatrol.patrol = false;	
				listenDistance = 100.0f;
				if (nearbyOnly)
					StartCoroutine ("AlarmNearbyEnemy",5);
				else
					StartCoroutine ("AlarmNearbyEnemy",20);
			}
		}
		 public void GotDeactive(){
    		isActive = false;
  		}

		public bool amIActive(){
			return isActive;
		}

		void  Fired  ()
		{
			StartCoroutine ("AlarmNearbyEnemy",10);
		}

		/// <summary>
		/// The overlap set is taken once. The loop waits one second after every collider, skipped
		/// or not, so with four colliders the last alarm goes out three seconds in. Alarmed enemies
		/// relay with radius 5 through GotActive(true).
		/// </summary>
		public IEnumerator  AlarmNearbyEnemy ( float radius   ){
			
			Collider[] enemies = Physics.OverlapSphere (transform.position, radius,mask);
			foreach(Collider item in enemies)
			{
				// Colliders can be destroyed during the waits, and Unity's null comparison skips
				// them.
				if(item != null && item.gameObject != this.gameObject)
					item.gameObject.SendMessage("GotActive",true,SendMessageOptions.DontRequireReceiver);
				yield return new WaitForSeconds (1.0f);
			}
		}

		/// <summary>
		/// Cover is looked up once per engagement; chase and death set findCover again so the next attack
		/// after a chase or a respawn searches anew.
		/// </summary>
		public void Attack ()
		{
			
		 	if(enemyCover.findCover)
			{
				enemyCover.FindAndHideUnderCover();
				enemyCover.findCover =false;
			}
		
				enemyAttack.Fire ();
		}

		public void  LookTowardsPlayer  (){
			enemyPatrol.RotateTowards(Player.position);
		}

		public void SetUpRespawn(){
			isDead=false;
			goneOffline = true;
			GotActive();
		}

		public void UpdateRespawn(){
			transform.position = position;
			transform.rotation = rotation;
			goneOffline = false;
		    anim.locked = false;
			canChase =true;
			anim.UpdateAnimation(AnimationType.idle);
		}
		public void CacheTransform(){
			position = transform.position;
			rotation = transform.rotation;
		}
		void  Die  (){
		
			GotDeactive();
			isDead =true;
			enemyPatrol.patrol = false;
			GameManager._enemiesKilled++;
			navMeshAgent.Stop ();
			StartCoroutine ("AlarmNearbyEnemy",10);
			if(colliderss)
				Destroy(colliderss);
		}

		/// <summary>
		/// Runs every frame while chasing, re-pathing to the player's current position.
		/// stoppingDistance matches the range at which Update switches to attacking.
		/// </summary>
		void  chase  (){
			
		    anim.UpdateAnimation (AnimationType.run);
			navMeshAgent.SetDestination (Player.position);
			navMeshAgent.stoppingDistance =attackDistance;
			navMeshAgent.speed = chaseSpeed;
			enemyCover.findCover = true;
		}

		float GetDistance ()
		{
			return Vector3.Distance (Player.position, transform.position);
		}
		
		float GetDistanceIngnoringHeight ()
		{
			return Vector3.Distance (Player.position, new Vector3 (transform.position.x, Player.position.y, transform.position.z));
		}
		


		public bool CanSeePlayer ()
		{
			return GetComponent<EnemySight>().isPlayerInsight();
		}

		public Vector3 GetEyeHeight ()
		{
			return eyeHeight;
		}


		void OnAnimatorMovessss(){//Open once problems
		
			if(navMeshAgent.velocity.magnitude<0.01f&&enemyPatrol.patrol)
			{
			     anim.UpdateAnimation(AnimationType.idle);
			}
		}
}
