/*
 * Claims one shared cover point from EnemiesCoverPointsManager and moves the enemy between that
 * point's safe and firing positions. UpdateCoverPoint releases any held point, queues a request
 * and polls until the manager answers through SetCoverPoint, then heads to the firing point.
 * coverStatus stays Busy while moving and becomes Fire or Safe on arrival. EnemyAttack reads it to
 * choose firing, reloading or hiding.
 */
using UnityEngine;
using System.Collections;

public class EnemyCover : MonoBehaviour {
		 
		/// <summary>
		/// -1 means no point is held; otherwise the indexed point is marked occupied by this enemy.
		/// </summary>
		private int coverPointIndex;
		public bool findCover;
		
		EnemyAI enemyAI;
		public  CoverStatus coverStatus;

		// Use this for initialization
		void  Start  (){
			enemyAI = GetComponent<EnemyAI>();
			coverStatus = CoverStatus.None;
			coverPointIndex =-1;
			findCover = true;
		}
		


		public IEnumerator UpdateCoverPoint(){
			
			ResetCoverPoint();
			if(EnemiesCoverPointsManager.instance){
				EnemiesCoverPointsManager.instance.QueueToGetClosestCoverPoint(enemyAI.Player.position,this);//find point
				
				// Waits until SetCoverPoint stores an index, checking every 0.05 seconds.
				while(coverPointIndex == -1){
					coverStatus = CoverStatus.Busy;
					yield return new WaitForSeconds(0.05f);
				}
		
				GotoFirePoint();
			
			}
		}

		public void FindAndHideUnderCover(){
			StartCoroutine(UpdateCoverPoint());
		}
		
		public void  HideUnderCover  (){
			if(coverPointIndex != -1){
				// The animation lock is lifted only for this call and then restored, so a lock
				// held by a reload stays.
				bool locked = enemyAI.anim.locked;
				enemyAI.anim.locked =false;
				enemyAI.anim.UpdateAnimation (AnimationType.run);
				enemyAI.anim.locked = locked;
				enemyAI.navMeshAgent.destination = EnemiesCoverPointsManager.instance.allPoints[coverPointIndex].safePoint.position;
				enemyAI.navMeshAgent.stoppingDistance = 0.1f;
				enemyAI.navMeshAgent.speed = enemyAI.chaseSpeed;
				StartCoroutine(BusyMe(EnemiesCoverPointsManager.instance.allPoints[coverPointIndex].safePoint.position,CoverStatus.Safe));
			}
		}
		
		public void  GotoFirePoint  (){
			if(coverPointIndex != -1){
				bool locked = enemyAI.anim.locked;
			    enemyAI.anim.locked =false;
			    enemyAI.anim.UpdateAnimation (AnimationType.run);
			    enemyAI.anim.locked = locked;
				enemyAI.navMeshAgent.destination = EnemiesCoverPointsManager.instance.allPoints[coverPointIndex].firingPoint.position;
				enemyAI.navMeshAgent.stoppingDistance =0.2f;
				enemyAI.navMeshAgent.speed = enemyAI.chaseSpeed;
				StartCoroutine(BusyMe(EnemiesCoverPointsManager.instance.allPoints[coverPointIndex].firingPoint.position,CoverStatus.Fire));
				if(enemyAI.navMeshAgent.remainingDistance == 0)
			   		findCover =false;
			}
		}


		
		public void ResetCoverPoint(){
			if( coverPointIndex != -1){
				EnemiesCoverPointsManager.instance.allPoints[coverPointIndex].occupied = false;
				coverPointIndex = -1;
			}
		}
		
		public void SetCoverPoint (int point){
			// An occupied point is ignored, leaving the previous claim and index untouched.
			if(EnemiesCoverPointsManager.instance.allPoints[point].occupied == false)//No one close to that point
			{
				if( coverPointIndex != -1)
				{
		  			EnemiesCoverPointsManager.instance.allPoints[coverPointIndex].occupied = false;//Formarkthe point as free
		   		}
		
		    	coverPointIndex = point;
		   		EnemiesCoverPointsManager.instance.allPoints[point].occupied = true;//Formarkthe point as to be used
			}
		}

		IEnumerator BusyMe(Vector3 dest, CoverStatus status){
			coverStatus = CoverStatus.Busy;
			// The target takes the enemy's height at the start, so the vertical gap is ignored.
			// The status switches once within 0.8 units, checked every 0.3 seconds.
			dest.y = transform.position.y;
			while(Vector3.Distance(transform.position,dest)>=0.8f)
				yield return new WaitForSeconds(0.3f);
			coverStatus = status;
		}


		void  Die  (){
			// Frees the point for other enemies.
			ResetCoverPoint();
			findCover = true;
		}
}
