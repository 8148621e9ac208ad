using UnityEngine;

public enum AnimationType { idle, walk, run, fire, reload }

public class AnimationController : MonoBehaviour {

		public bool locked;//While locked the animation playing now stays
		public AnimationType currentAnimation = AnimationType.idle;

		/// <summary>
		/// A request made while locked is dropped, not saved for later.
		/// </summary>
		public void UpdateAnimation(AnimationType type){
			if(!locked)
				currentAnimation = type;
		}
}
