using UnityEngine;
using System.Collections;

public class EnemyAttack : MonoBehaviour {
		 /// <summary>
		 /// bulletsLeft and bulletsPerClip are floats but are only counted down by one and refilled
		 /// whole.
		 /// </summary>
		 public float damage = 60.0f;
		 public float bulletsLeft = 30.0f;
		 public float bulletsPerClip = 30.0f;
		 public float attackRange = 50.0f;
		[HideInInspector] public float lastShootingTime;
		 public float shootingDelay = 0.83f;
      
	 	 public LayerMask mask = 3; //Raycast mask
        [HideInInspector] public bool isFirstFire =true;
        
		 public  ParticleEmitter bulletTracer;
		 public GameObject muzzle;
         [HideInInspector]  public bool reloading =false;
		 public AudioClip fireSound;
		 public AudioClip reloadSound;
		
		[HideInInspector] public Transform Player;
			
		   EnemyAI enemyAI;
		   EnemyCover enemyCover;
		
		// Use this for initialization
		void  Start  (){
			 Player = GameObject.FindGameObjectWithTag("Player").transform;
			 enemyAI = GetComponent<EnemyAI>();
			 enemyCover = GetComponent<EnemyCover>();
		}
		public void  Fire  (){
		
			 // Firing needs both ammo and arrival at the firing point; otherwise it reloads if
			 // safe, retreats if out of ammo, or heads to the firing point.
			 if(enemyCover.coverStatus == CoverStatus.Fire && bulletsLeft >0){//Normal fire when bullets left
			
				 enemyAI.LookTowardsPlayer();
				// The first call only starts the delay timer, so the first shot comes one
				// shootingDelay after first contact.
				if(isFirstFire)
				{
			 		 lastShootingTime = Time.time;
			 		 isFirstFire =false;
			         enemyAI.anim.UpdateAnimation(AnimationType.fire);
				}
				if( Time.time - lastShootingTime >= shootingDelay)
		 		{
					lastShootingTime =Time.time;
			        enemyAI.anim.UpdateAnimation(AnimationType.fire);
				 	muzzle.SetActive(true);//Muzzle activate
		    	 	FireOneShot();
				
		    	 	Invoke("MuzzleOff",0.1f);//Deactivate single muzzle
		 		}
			 
			 }else
			 if(bulletsLeft<=0 && enemyCover.coverStatus == CoverStatus.Safe)//Reload when behind cover
			 {
				 if(!reloading)StartCoroutine("Reload");
			 
			 }else
			 if(bulletsLeft <=0) {//Bullets finished but still in front of player

				enemyCover.HideUnderCover();
			 }
			 else
				enemyCover.GotoFirePoint();
	     }
		



		 /// <summary>
		 /// The reloading flag is checked both here and by the caller so that repeated Fire calls
		 /// during the 1.5 s wait don't start a second reload. The animation is locked so other
		 /// states can't override it until the clip is refilled.
		 /// </summary>
		 IEnumerator Reload(){
			if(reloading) yield break;
				reloading= true;
			 enemyAI.anim.locked =false;
			 enemyAI.anim.UpdateAnimation (AnimationType.reload);
			 enemyAI.anim.locked =true;
			 if(reloadSound)PlaySound.instance.PlayClipAtPoint(reloadSound,transform.position);//Play Reload sound anyway
		    
			 yield return new WaitForSeconds (1.5f);

			 bulletsLeft = bulletsPerClip;
			 lastShootingTime = Time.time ;
			 enemyAI.anim.locked =false;
			 reloading =false;
		}
		
		
		// Fire a single raycast attack in the direction of the player
		public void  FireOneShot  (){
			enemyAI.anim.UpdateAnimation (AnimationType.fire);
			 // Every shot uses a bullet, hit or miss, and each recursive shot after a box breaks
			 // uses one more.
			 bulletsLeft--;
			RaycastHit hit;
			Vector3 direction = Player.position - EyeHeightPosition();//Find and fire in direction of player
			if (Physics.Raycast (EyeHeightPosition(), direction, out hit, attackRange,mask)){//New Raycast and return true
				Debug.DrawLine (EyeHeightPosition(),hit.point,Color.red);
				EmitFireParticle();
                if(hit.collider.tag == "Player")
          		hit.collider.gameObject.GetComponent<FPSPlayer>().ApplyDamage(damage);//apply damage
				else if(hit.collider.name == "Cube"){
					// The collider is disabled before the recursive shot so the same box isn't hit
					// again in this frame, since Destroy takes effect only later.
					hit.collider.enabled = false;
					Destroy(hit.collider.transform.parent.gameObject);//Destroy box
					FireOneShot();//Still bullet can hit player after destroy box
				}
			}
		}



		void EmitFireParticle(){
			SendMessage("Fired",SendMessageOptions.DontRequireReceiver);//Firer particle emit
		}
		
		void MuzzleOff()

		{
		    muzzle.SetActive(false);//Want to disable muzzle
		}

		public Vector3 EyeHeightPosition(){
			return transform.position + enemyAI.GetEyeHeight();
		}
		
		 void  RayCastDetection  (){

		  	//Raycast demo
			RaycastHit hit;
			Physics.Raycast(transform.position,transform.forward,out hit);
			Vector3 incomingVector = hit.point -transform .position;
			Vector3 reflectVector = Vector3.Reflect (incomingVector, hit.normal);
			Debug.DrawLine (transform.position, hit.point, Color.green);
			Debug.DrawRay (hit.point, reflectVector, Color.red);
		}
}
