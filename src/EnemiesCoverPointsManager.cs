/*
 * Hands out cover points. A caller queues a position together with its EnemyCover, and Update
 * answers at most one request a frame by passing the chosen index to SetCoverPoint, so requests
 * are served in arrival order.
 */
using UnityEngine;
using System.Collections.Generic;

public enum CoverStatus { None, Busy, Fire, Safe }

[System.Serializable]
public class CoverPoint {
		public Transform firingPoint;
		public Transform safePoint;
		public bool occupied;
}

public class EnemiesCoverPointsManager : MonoBehaviour {

		public static EnemiesCoverPointsManager instance;
		public List<CoverPoint> allPoints = new List<CoverPoint>();

		Queue<KeyValuePair<Vector3,EnemyCover>> requests = new Queue<KeyValuePair<Vector3,EnemyCover>>();

		void Awake(){
			instance = this;
		}

		public void QueueToGetClosestCoverPoint(Vector3 position, EnemyCover enemyCover){
			requests.Enqueue(new KeyValuePair<Vector3,EnemyCover>(position,enemyCover));
		}

		// One request a frame gets the free point whose firing point is closest; with none free it waits.
		void Update(){
			if(requests.Count == 0)
				return;
			int closest = -1;
			for(int i = 0; i < allPoints.Count; i++)
			{
				// Ties keep the lower index, because only a strictly shorter distance replaces it.
				if(!allPoints[i].occupied && (closest == -1 || Distance(i) < Distance(closest)))
					closest = i;
			}
			if(closest != -1)
				requests.Dequeue().Value.SetCoverPoint(closest);
		}

		float Distance(int point){
			// Distance is measured from the head request through Peek, which Update only reaches
			// when the queue is not empty.
			return Vector3.Distance(allPoints[point].firingPoint.position, requests.Peek().Key);
		}
}
