using UnityEngine;

/// <summary>
/// The fields are static, so every scene and every object shares one copy until ResetData runs.
/// </summary>
public class GameManager : MonoBehaviour {
    
		public static int _playerHealth;
		public static int _enemiesToBeKilled;
		 public static int  _enemiesKilled =0;
		public static int coins;//Number of coins
		public static bool _PlayCOtrol;//Is Player can move
		public static bool _playerdie;//Is player is deadb
		public static bool _levelload;



	void Start ()
	{
		 ResetData ();
	}
	// Update is called once per frame
	void  Update  (){
	}
	/// <summary>
	/// Only the kill count, coins and flags are reset; health and the kill target keep their
	/// values.
	/// </summary>
	void ResetData(){
			_enemiesKilled = 0;
			_PlayCOtrol = false;
			coins = 0;
	        _levelload = false;
			
	}
}
