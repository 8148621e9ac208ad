using UnityEngine;
using UnityEngine.UI;

public class EnemyText : MonoBehaviour
{
    
		public Text Totl_enemy;

		// Update is called once per frame
		void  Update  (){
			// The kill counter is rewritten every frame from the static count.
			Totl_enemy.text = (GameManager._enemiesKilled).ToString();//Display of enemy killed
	
		}
}
