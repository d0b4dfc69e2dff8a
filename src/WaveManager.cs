/*
 * Runs the wave cycle. A countdown is shown on two text meshes, then spawn batches arrive at
 * random intervals. Once every tracked enemy is gone, the wave number rises, rewards are given and
 * a 10-second countdown starts. Update drives all of it while the game is unpaused and prunes
 * destroyed enemies each frame, so the wave-end check sees only live ones. respawn places either
 * one boss or one random enemy per spawn point. The fade coroutines hide the texts and clear
 * _displaySuccess, and the model's reset flag restarts the countdown and clears enemies and player
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour {
    public GameObject Player;
    public GameObject[] Enemies;
    public GameObject[] SpawnPoints;
    public TextMesh WaveText;
    public TextMesh WaveCountDownText;
    
    /// <summary>
    /// Destroyed entries compare equal to null in Unity and are pruned in Update.
    /// </summary>
    private List<GameObject> _enemiesSpawned;

    private float _respawnTimer = 2.5f;
    private float _respawnTimerCountdown;

    /// <summary>
    /// Spawn batches (respawn calls) left in this wave, not enemies; each normal batch yields one
    /// enemy per spawn point.
    /// </summary>
    private int _spawnCount = 1;
    /// <summary>
    /// Grows by one each time a wave number that is a multiple of 5 is reached, e.g. 1 batch until
    /// wave 5, 2 until wave 10, then 3.
    /// </summary>
    private int _spawnCountWave = 1;

    private float _waveTimer = 10.0f;
    /// <summary>
    /// Starts at 5, so the first wave waits 5 seconds; later waves wait _waveTimer.
    /// </summary>
    private float _waveTimerCountdown = 5.0f;

	private bool _cleaningEnemies = false;

	private bool _displaySuccess = false;

	private bool _spawnedAntlion = false;
	private bool _spawnedBunnyip = false;

    private bool _hasPlayedThirdTrack;
    private bool _hasPlayedFourhtTrack;


	// Use this for initialization
	void Start () {
		_enemiesSpawned = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
		if(GameModel.Instance.isGamePaused) {
			return;
		}

        if (!_hasPlayedThirdTrack && GameModel.Instance.WaveCount == 10)
        {
            _hasPlayedThirdTrack = true;
            AudioModel.Instance.StopAllMusic();
            AudioModel.Instance.PlayMusic(AudioModel.Instance.GetTrackByName("Last_Stand_3"));
        }
        if (!_hasPlayedFourhtTrack && GameModel.Instance.WaveCount == 25)
        {
            _hasPlayedFourhtTrack = true;
            AudioModel.Instance.StopAllMusic();
            AudioModel.Instance.PlayMusic(AudioModel.Instance.GetTrackByName("Last_Stand_Track_4"));
        }

		if(_waveTimerCountdown > 0)	{
			_waveTimerCountdown -= Time.deltaTime;

			// Below half a second the texts fade, and zeroing the respawn countdown makes the
			// first batch spawn on the frame the countdown ends.
			if(_waveTimerCountdown < 0.5f && WaveCountDownText.gameObject.activeSelf) {
				StartCoroutine(FadeOutGameObject(WaveText.gameObject));
				StartCoroutine(FadeOutGameObject(WaveCountDownText.gameObject));

				_respawnTimerCountdown = 0;

			} else if(!_displaySuccess) {
				if(!WaveText.gameObject.activeSelf && WaveCountDownText.gameObject.activeSelf) {
					WaveText.text = "STARTING IN...";
					WaveText.gameObject.SetActive(true);
				}

				if(!WaveCountDownText.gameObject.activeSelf) {
					WaveCountDownText.text = " ";
				}

				// Shows whole seconds left, e.g. 4.7 displays as 4.
				WaveCountDownText.text = "" + (Mathf.Floor(_waveTimerCountdown));
			}
		}
		
		// The wave ends only when all batches are spent and no tracked enemy survives.
		if(_spawnCount == 0 && _enemiesSpawned.Count == 0 && _waveTimerCountdown <= 0)
		{
			StartCoroutine("CleanEnemyList");
			_displaySuccess = true;

			GameModel.Instance.WaveCount++;

			WaveText.text = "WAVE " + GameModel.Instance.WaveCount;
			WaveText.gameObject.SetActive(true);

            // Volts awarded equal the new wave number, e.g. reaching wave 6 adds 6.
            GameModel.Instance.volts += GameModel.Instance.WaveCount;

            Player.transform.GetComponent<PlayerHealth>().LevelUpHealth();

			WaveCountDownText.text = "";
			WaveCountDownText.gameObject.SetActive(true);

			StartCoroutine(WaitForSecondsThenFadeOutGameObject(4, WaveText.gameObject));

			_spawnedAntlion = false;
			_spawnedBunnyip = false;

			if(GameModel.Instance.WaveCount % 5 == 0)
			{
				_spawnCountWave++;
			}

			_spawnCount = _spawnCountWave;

			_waveTimerCountdown = _waveTimer;
		}
		
		if(_spawnCount > 0 && _waveTimerCountdown <= 0)
		{
			if(_respawnTimerCountdown > 0)
			{
				_respawnTimerCountdown -= Time.deltaTime;
			}
			
			if(_respawnTimerCountdown < 0.01f)
			{
				// The next interval is random between 2.5 and 5 seconds.
				_respawnTimerCountdown = Random.Range(_respawnTimer, (_respawnTimer * 2));
				respawn();
			}
		}

		// Iterating backwards keeps RemoveAt from skipping the element after a removed one.
		for(int i = (_enemiesSpawned.Count - 1); i >= 0; i--)
		{
			if(!_enemiesSpawned[i])
			{
				_enemiesSpawned.RemoveAt(i);
			}
		}

		// Reached only while unpaused, since paused frames return at the top.
		if(GameModel.Instance.isReset) {
			Reset();
		}
	}
	
	void respawn()
	{
		_spawnCount--;

		// A boss uses up a whole batch; on wave 12 with three batches, the first call spawns the
		// antlion (12 is even), the second the bunyip and the third a normal batch.
		if(GameModel.Instance.WaveCount % 2 == 0 && !_spawnedAntlion)
		{
			SpawnAntlion();
		} 
		else if(GameModel.Instance.WaveCount % 12 == 0 && !_spawnedBunnyip) 
		{
			SpawnBunyip();
		} 
		else
		{
			for(int i = 0; i < SpawnPoints.Length; i++)
			{
				// Rolls 0 to 99 for each spawn point, and later bands allow higher prefab indices,
				// e.g. on wave 3 a roll of 30 gives type 1 and 40 or more gives type 2.
				int _enemyType = Random.Range(0, 100);
				if(GameModel.Instance.WaveCount <= 2)
				{
					if(_enemyType <= 50)
					{
						_enemyType = 0;
					} else {
						_enemyType = 1;
					}
				}
				else if(GameModel.Instance.WaveCount <= 4)
				{
					if(_enemyType <= 20)
					{
						_enemyType = 0;
					} else if(_enemyType < 40) {
						_enemyType = 1;
					} else {
						_enemyType = 2;
					}
				} 
				else if(GameModel.Instance.WaveCount <= 7)
				{
					if(_enemyType <= 25)
					{
						_enemyType = 0;
					} else if(_enemyType < 50) {
						_enemyType = 1;
					} else if(_enemyType < 75) {
						_enemyType = 2;
					} else {
						_enemyType = 3;
					}
				}
				else if(GameModel.Instance.WaveCount <= 10) 
				{
					if(_enemyType <= 20)
					{
						_enemyType = 0;
					} else if(_enemyType < 40) {
						_enemyType = 1;
					} else if(_enemyType < 60) {
						_enemyType = 2;
					} else if(_enemyType < 80) {
						_enemyType = 3;
					} else {
					_enemyType = 4;
					}
				}
				else
				{
					// From wave 11 on, types 0 to 6 are possible; indices 7 and 8 are used by
					// SpawnAntlion and SpawnBunyip.
					if(_enemyType <= 15)
					{
						_enemyType = 0;
					} else if(_enemyType < 30) {
						_enemyType = 1;
					} else if(_enemyType < 45) {
						_enemyType = 2;
					} else if(_enemyType < 60) {
						_enemyType = 3;
					} else if(_enemyType < 75) {
						_enemyType = 4;
					} else if(_enemyType < 90) {
						_enemyType = 5;
					} else {
						_enemyType = 6;
					}
				}
			
				_enemiesSpawned.Add((GameObject)Instantiate(Enemies[_enemyType], 
                                                            SpawnPoints[i].transform.position,
                                                            Quaternion.identity));
				
				_enemiesSpawned[_enemiesSpawned.Count - 1].GetComponent<EnemyAI>().Player = Player;
				// EnemyName takes the prefab's name, not the clone's.
				_enemiesSpawned[_enemiesSpawned.Count - 1].GetComponent<EnemyAI>().EnemyName = Enemies[_enemyType].name;
			}
		}
	}

	void Reset() {
		_displaySuccess = false;
		
		_waveTimerCountdown = 5;
		
		_spawnCount = 1;

		_respawnTimerCountdown = 0.0f;
		
		WaveText.text = "STARTING IN...";
		WaveText.gameObject.SetActive(true);
		
		WaveCountDownText.text = "";
		WaveCountDownText.gameObject.SetActive(true);
		
		
		// Entries are live here because destroyed ones were pruned earlier in this Update.
		for(int i = (_enemiesSpawned.Count - 1); i >= 0; i--) {
			Destroy(_enemiesSpawned[i].gameObject);
			_enemiesSpawned.RemoveAt(i);
		}
		
		_enemiesSpawned.Clear();
		
        Player.GetComponent<PlayerHealth>().Reset();
        Player.GetComponent<WeaponSystem>().Reset();
		GameModel.Instance.isGamePaused = false;
		GameModel.Instance.isReset = false;

        Debug.Log("RESET");
		
	}

    /// <summary>
    /// Has no yield, so the whole body runs as soon as it is invoked.
    /// </summary>
    IEnumerator CleanEnemyList() {
    	_cleaningEnemies = true;

    		for(int i = (_enemiesSpawned.Count - 1); i >= 0; i--) {
    			Destroy(_enemiesSpawned[i].gameObject);
    			_enemiesSpawned.RemoveAt(i);
    		}
    			
    		_enemiesSpawned.Clear();
    	_cleaningEnemies = false;
    	return null;
    }

    IEnumerator FadeOutGameObject(GameObject x) {
    	Renderer r = x.GetComponent<Renderer>();

		if(r != null) {
			Color color = r.material.color;

			while(r != null && color.a > 0.0f) {
				// Alpha drops by 0.1 plus the frame time each frame, e.g. from 1 to 0 in about 9
				// frames at 60 fps.
				color.a -= Time.deltaTime + 0.1f;
				r.material.color = color;

				yield return null;
			}

			// Alpha is restored to 1 after hiding, so the text shows fully when reactivated.
			x.SetActive(false);
			color.a = 1.0f;
			r.material.color = color;
		}
    }

    IEnumerator WaitForSecondsThenFadeOutGameObject(float time, GameObject x) {
    	yield return new WaitForSeconds(time); 

		Renderer r = x.GetComponent<Renderer>();
		if(r != null) {
			Color color = r.material.color;
			while(r != null && color.a > 0.0f) {
				color.a -= Time.deltaTime + 0.1f;
				r.material.color = color;

				yield return null;
			}

			x.SetActive(false);
			color.a = 1.0f;
			r.material.color = color;

			// Only once the WAVE n message is gone may the countdown text return.
			_displaySuccess = false;
		}
    }

    void SpawnBunyip() {
    	_spawnedBunnyip = true;

		Vector3 _pos = SpawnPoints[0].transform.position;
		int _topBottomSelection = 0;
		
		// The bunyip spawns on the edge away from the player: the bottom when the player is at y 0
		// or above, otherwise the top, where it is flipped vertically.
		if(Player.transform.position.y < 0) {
			_topBottomSelection = 1;
		}

		if(_topBottomSelection == 0) {
			_pos.x = Random.Range(-16.0f, 16.0f);
			_pos.y = -22.3f;
			_pos.z = -2.2f;
		} else if(_topBottomSelection == 1) {
			_pos.x = Random.Range(-16.0f, 16.0f);
			_pos.y = 22.3f;
			_pos.z = -2.2f;
		}
		
		_enemiesSpawned.Add((GameObject)Instantiate(Enemies[8], _pos, Quaternion.identity));

		if(_topBottomSelection == 1) {
			_enemiesSpawned[_enemiesSpawned.Count - 1].transform.localScale = new Vector3(_enemiesSpawned[_enemiesSpawned.Count - 1].transform.localScale.x, _enemiesSpawned[_enemiesSpawned.Count - 1].transform.localScale.y * -1, _enemiesSpawned[_enemiesSpawned.Count - 1].transform.localScale.z);
		}
		
		// EnemyAI sits on the child named Bunyip, not on the spawned root.
		Transform _child = _enemiesSpawned[_enemiesSpawned.Count - 1].transform.Find("Bunyip");
		_child.GetComponent<EnemyAI>().Player = Player;
		_child.GetComponent<EnemyAI>().EnemyName = _child.name;
    }

    void SpawnAntlion() {
    	_spawnedAntlion = true;

    	Vector3 _pos = SpawnPoints[0].transform.position;
		
		_pos.x = Random.Range(-20.0f, 20.0f);
		
		// Rerolls until x lies outside -6..6, leaving a gap around the centre.
		while(_pos.x > -6.0f && _pos.x < 6.0f) {
			_pos.x = Random.Range(-20.0f, 20.0f);
		}
		
		_pos.y = Random.Range(-12.0f, 12.0f);
		
		// A y inside -6..6 is rerolled from the wider -20..20 range, so y can go beyond ±12.
		while(_pos.y > -6.0f && _pos.y < 6.0f) {
			_pos.y = Random.Range(-20.0f, 20.0f);
		}
		
		_pos.z = -0.1f;

		_enemiesSpawned.Add((GameObject)Instantiate(Enemies[7], _pos, Quaternion.identity));

		Transform _child = _enemiesSpawned[_enemiesSpawned.Count - 1].transform.Find("Antlion");
		_child.GetComponent<EnemyAI>().Player = Player;
		_child.GetComponent<EnemyAI>().EnemyName = _child.name;
    }
}
