using UnityEngine;

/// <summary>
/// Moves along its own local down axis, so the rotation given at spawn sets its direction.
/// </summary>
public class Bullet : MonoBehaviour {

	private float _bulletSpeed = 7.0f;
	private float _damage;
	private bool _isPiercing;

	// Use this for initialization
	void Start () {
		// Self-destructs after 6 seconds so missed shots do not pile up off screen.
		Destroy (gameObject, 6.0f);
	}

	// Update is called once per frame
	void Update () {
		transform.Translate (Vector3.down * _bulletSpeed * Time.deltaTime);
	}

	void OnCollisionEnter2D(Collision2D coll) {
		// Enemy bullets hurt only the player but are destroyed on any contact.
		if (this.gameObject.tag == "EnemyBullet") {
			if (coll.transform.tag == "Player") {
				coll.transform.GetComponent<PlayerHealth> ().ReduceHealth (_damage);
			}
			Destroy (gameObject);
			return;
		}
		
		if (coll.transform.tag == "Enemy") {
			// This is THE ONLY corpus que havia no jogo. Black Magic!
			// Por algum motivo, o limite de range era menor caso atirasse no corpus.
			if (coll.gameObject.name == "Antlion") {
				// Shots at the Antlion count only within 6.5 units of the player; farther away,
				// collision with that Antlion is switched off for this bullet.
				if (Vector3.Distance (coll.transform.position, GameObject.Find ("Player").transform.position) > 6.5f) {
					Physics2D.IgnoreCollision (coll.transform.GetComponent<Collider2D> (), GetComponent<Collider2D> ());
					return;
				}
			}

			if (this.gameObject.name == "missile(Clone)") {
				AudioModel.Instance.PlayEffectByName ("Missle_Impact");
			}
			coll.transform.GetComponent<EnemyAI> ().ReduceHealth (_damage);
		}

		// Piercing bullets survive the hit and carry on until they time out.
		if (!_isPiercing) {
			Destroy (gameObject);
		}
	}

	// Recebe dano da arma que atirou essa bala.
	public void SetSpecs(float dmg, float speed, bool p) {
		this._damage = dmg;
		this._bulletSpeed = speed;
		this._isPiercing = p;
	}
}
