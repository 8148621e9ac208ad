/*
 * On death, hides one object and shows two others, each only if assigned, then spawns a copy of
 * the weapon that is removed after 30 seconds.
 */
using UnityEngine;

public class ThrowWeapon : MonoBehaviour {
    
		 public GameObject weapon;
		 public GameObject otherObject;
		 public GameObject wireless;
		 public GameObject disableWeapon;	
		 public Transform gunInstantiatePoint;
		 public  bool applyForce ;


		void  Die  (){
		
			if(disableWeapon)
				disableWeapon.SetActive (false);
			if(otherObject)
				otherObject.SetActive (true);
			if(wireless)
				wireless.SetActive (true);
		
			GameObject obj ;
			obj = Instantiate(weapon, gunInstantiatePoint.position, gunInstantiatePoint.rotation) as GameObject;//Instantiate weapon and set position
			if(obj){
				// The spawn point supplies only rotation; position is replaced by this object's.
				// The optional impulse of 8 follows that rotation's forward.
				obj.transform.position = transform.position;
				obj.SetActive(true);
				//Set Position
				if(obj.GetComponent<Rigidbody>())
				{
					
					//Push the instantiated weapon
					if(applyForce)obj.GetComponent<Rigidbody>().AddForce(obj.transform.forward*8,ForceMode.Impulse);
				}
				
			}
			
			Destroy(obj,30);
		}
}
