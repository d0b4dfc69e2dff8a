/*
 * When an object named Player collides, this grants the weapon chosen by GunModel through the game
 * model and destroys the pickup; models 0, 1, 4 and any other value only log an error.
 */
using UnityEngine;

public class WeaponPickup : MonoBehaviour {
	public int GunModel;
	
	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.name == "Player") {
			switch(GunModel)
			{
				case 0:
					Debug.LogError("NO GUN MODEL");
				break;
				case 1:
					Debug.LogError("NO GUN MODEL");
				break;
				case 2:
					if(!GameModel.Instance.isDualPistolUnlocked) {
						GameModel.Instance.isDualPistolUnlocked = true;
					}
				break;
				case 3:
					GameModel.Instance.shotgunAmmo = 28;
					
					if(!GameModel.Instance.isShotgunUnlocked) {
						GameModel.Instance.isShotgunUnlocked = true;
					}
				break;
				case 5:
					// Ammo is set, not added, so a pickup refills to a fixed amount, e.g. 36 × 4 =
					// 144 SMG rounds.
					GameModel.Instance.smgAmmo = 36 * 4;
					
					if(!GameModel.Instance.isSMGUnlocked) {
						GameModel.Instance.isSMGUnlocked = true;
					}
				break;
				case 6:
					GameModel.Instance.riffleAmmo = 16 * 6;
					
					if(!GameModel.Instance.isRifleUnlocked) {
						GameModel.Instance.isRifleUnlocked = true;
					}
				break;
				case 7:
					GameModel.Instance.sniperAmmo = 5 * 4;
					
					if(!GameModel.Instance.isSniperUnlocked) {
						GameModel.Instance.isSniperUnlocked = true;
					}
				break;
				default:
					Debug.LogError("NO GUN MODEL");
				break;
			}
			
			Destroy(gameObject);
		}
	}
}
