using UnityEngine;

/// <summary>
/// Health is kept as an absolute value; every bar update converts it to a 0–100 percentage of
/// _maxHealth, e.g. 150 of 300 sends 50.
/// </summary>
public class PlayerHealth : MonoBehaviour {
	// Bars
	public PlayerHealthBar PlayerHBar;
	public ShieldBar ShieldBar;

	// Health logic
	private float _currentHealth;
	private float _maxHealth = 300.0f;

	void Start () {
		_currentHealth = _maxHealth;
		PlayerHBar.UpdateHealthBar((_currentHealth / _maxHealth) * 100.0f);
	}

	public void ReduceHealth(float dmg) {
		// If shield is active don't reduce health
		if (ShieldBar.ShieldIsActive) {
			return;
		}
		// Oof take damage
		_currentHealth -= dmg;
		// Upate health bar to visually display current damage taken
		PlayerHBar.UpdateHealthBar((_currentHealth / _maxHealth) * 100.0f);
		// Audio management logic
		if (_currentHealth < (_maxHealth / 2)) {
			GameModel.Instance.lowHealth = true;
		}else{
			GameModel.Instance.lowHealth = false;
		}
		// Game over entry point
		if (_currentHealth <= 0) {
			// Reset position of the players while also stopping their panning
			AudioModel.Instance.PlayFX(AudioModel.Instance.GetEffectByName("Hero_Death"));
			gameObject.transform.position = new Vector3(0, 0, gameObject.transform.position.z);
			GameModel.Instance.isGamePaused = true;
			GameModel.Instance.isDead = true;
		}else{
			AudioModel.Instance.PlayFX(AudioModel.Instance.GetEffectByName("Hero_Damage"));
		}
	}

	/// <summary>
	/// Heals half of max, clamped so health never exceeds max.
	/// </summary>
	public void Medkit() {
		// Adding health
		_currentHealth += (_maxHealth / 2);
		// Adjusting to stay in max health boundry
		if(_currentHealth > _maxHealth) {
			_currentHealth = _maxHealth;
		}
		GameModel.Instance.lowHealth = _currentHealth < (_maxHealth / 2);
		// Visual update of player health bar
		PlayerHBar.UpdateHealthBar((_currentHealth / _maxHealth) * 100.0f);
	}

	public void RegenHealth() {
		Debug.Log("Healed Player");
		// Adding health
		_currentHealth += _maxHealth * GameModel.Instance.regenPercent;
		// Adjusting to stay in max health boundry
		if(_currentHealth > _maxHealth) {
			_currentHealth = _maxHealth;
		}
		GameModel.Instance.lowHealth = _currentHealth < (_maxHealth / 2);
		// Visual update of player health bar
		PlayerHBar.UpdateHealthBar((_currentHealth / _maxHealth) * 100.0f);
	}

	public void ActivateShield() {
		// Shield bar logic and visual shield display logic
		ShieldBar.ActivateShield();
	}

	/// <summary>
	/// Both max and current rise by the same bonus, keeping the missing amount unchanged; the bar
	/// is not refreshed here.
	/// </summary>
	public void LevelUpHealth (){
		// Increase in health per level change
		_maxHealth += GameModel.Instance.WaveBonus ();
		_currentHealth += GameModel.Instance.WaveBonus ();
	}

	public void Reset() {
		// From game over reset of player
		_currentHealth = _maxHealth;
		GameModel.Instance.lowHealth = false;
		PlayerHBar.UpdateHealthBar((_currentHealth / _maxHealth) * 100.0f);
		// remove any currently dropped pickups
		PickupDropSystem.instance.RESET();
	}
}
