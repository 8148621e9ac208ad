using UnityEngine;

public class EnemyHit : MonoBehaviour {
    
	// Use this for initialization
	void Start () {   
	}	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Runs for particle hits on this object, such as the tracer particles.
	/// </summary>
	void OnParticleCollision(){
	    
			print ("Collision");
	}
}
