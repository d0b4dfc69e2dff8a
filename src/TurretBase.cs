/*
 * A turret mount whose door animation is driven by the isOpen animator flag. SetTurret accepts a
 * turret only when none is held, and plays a deployment sound when it does. Once that turret
 * object is destroyed while the doors are open, Update spawns an explosion, closes the doors and
 * clears isTurretSet, and the base can take a new turret.
 */
using UnityEngine;

public class TurretBase : MonoBehaviour {
    public GameObject Explosion;
    public bool isTurretSet;
    private GameObject _turretAssigned;
    private bool _isOpen;

	void Start () {
	}
	
	void Update () {
        if (isTurretSet && _isOpen && (_turretAssigned == null)) {
            Instantiate(Explosion, gameObject.transform.position, gameObject.transform.rotation);
            CloseDoors();
            isTurretSet = false;
        }
	}

    public void OpenDoors() {
        Debug.Log("open doors");
        _isOpen = true;
        gameObject.GetComponent<Animator>().SetBool("isOpen", true);
    }

    public void CloseDoors() {
        Debug.Log("close doors");
        _isOpen = false;
        gameObject.GetComponent<Animator>().SetBool("isOpen", false);
    }

    public void SetTurret(GameObject turret) {
        if (_turretAssigned == null) {
            AudioModel.Instance.PlayEffectByName("Deployment");
            isTurretSet = true;
            _turretAssigned = turret;
        }
    }
}
