/*
 * Exposes the last awakened instance statically and forwards clips to AudioSource.PlayClipAtPoint.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

		public static PlaySound instance;

		void Awake(){
			instance = this;
		}

		public void PlayClipAtPoint(AudioClip clip, Vector3 position){
			AudioSource.PlayClipAtPoint(clip,position);
		}
}
