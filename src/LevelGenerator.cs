/*
 * Scatters ten rocks at random over the level and then five turret bases near the middle, placing
 * one object per frame through chained coroutines. Each spot is found by drawing random points
 * until one keeps the required distance from everything already placed. Rocks must be 7 units
 * apart; bases must be 8 apart and 2 from any rock. Rock placement finishes before turret
 * placement starts, so the rock check sees every rock, and the PathClearers objects are destroyed
 * between the two phases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour {
	
	public GameObject[] PathClearers;
	public GameObject[] Rocks;
	GameObject[] _rocksInScene;
	
	[HideInInspector]
	public GameObject[] TurretBases;
	public GameObject Turret;
	float _turretRange = 10f;
	float _turretDistanceApart = 8f;
	
	float _rockDistanceApart = 7f;
	
	float _rockRangeX = 21.5f;
	float _rockRangeY = 18.7f;
	
	
	
	// Use this for initialization
	void Start () 
	{
		// The array sizes fix the counts at ten rocks and five bases; unfilled slots stay null and
		// are skipped by the distance checks.
		_rocksInScene = new GameObject[10];
		TurretBases = new GameObject[5];
		
		StartCoroutine("LoadRocks");
		
	}
	
	IEnumerator LoadRocks() {
		
		for(int i = 0; i < _rocksInScene.Length; i++) {
			
			Vector3 position = new Vector3(0f,0f,-.1f);
			
			bool isReady = false;			
			// Keeps redrawing until a point lies at least 7 units from every rock placed so far,
			// with no limit on tries.
			while(isReady == false) {
				position.x = Random.Range(-_rockRangeX, _rockRangeX);
				position.y = Random.Range(-_rockRangeY, _rockRangeY);
				isReady = true;
				for( int a=0; a < _rocksInScene.Length; a++) {
					if (_rocksInScene[a] != null) {
						if (Vector3.Distance (_rocksInScene[a].transform.position, position) < _rockDistanceApart) {
							isReady = false;
						}			
					}
				}
				
				
			}
			
			// Random.Range with ints excludes the upper bound, so any entry of Rocks can be picked
			// and the index never runs past the end.
			_rocksInScene[i] = Instantiate(Rocks[Random.Range(0, Rocks.Length)], position, transform.rotation) as GameObject;
			float newScale = Random.Range(.4f, 1.2f);
			_rocksInScene[i].gameObject.transform.localScale = new Vector3(newScale, newScale, 1f);			
			_rocksInScene[i].transform.parent = this.gameObject.transform;
			
			// Placing one object per frame spreads the work across frames.
			yield return null;
			
		}
		
		

		
		//remove the _pathClearers when not needed anymore
		for(int i = 0; i < PathClearers.Length; i++) {
			Destroy(PathClearers[i]);
		}
		PathClearers = null;

		// Started only here, after every rock exists.
		StartCoroutine("LoadTurrets");
		
	}
	
	IEnumerator LoadTurrets() {
		//Generates 5 Turret Bases
		for(int i = 0; i < TurretBases.Length; i++)
		{
			
			Vector3 tur_position = new Vector3(0f,0f,-.1f);
			
			bool isReady = false;
			int attempts = 0;
			while(isReady == false) {
				attempts++;
				isReady = true;
				tur_position.x = Random.Range(-_turretRange, _turretRange);
				tur_position.y = Random.Range(-_turretRange, _turretRange);
			
				for( int a=0; a < TurretBases.Length; a++) {
					if (TurretBases[a] != null){
						if (Vector3.Distance (TurretBases[a].transform.position, tur_position) < _turretDistanceApart) {
							isReady = false;
						}
					} 
				}
				
				if (isReady) { 
					for( int a=0; a < _rocksInScene.Length; a++) {
						if (_rocksInScene[a] != null) {
							if (Vector3.Distance (_rocksInScene[a].transform.position, tur_position) < 2f) {
								isReady = false;
							}			
						}
					}
				}
				
				// After 250 failed tries the loop gives up, and the last drawn point is used even
				// if it is too close to a base or rock.
				if(attempts > 250) {
					Debug.Log ("BREAK"); //was getting caught in while loop causeing huge performace issues, this stopped it
					break;
				}
				
			}
			
			TurretBases[i] =  Instantiate(Turret, tur_position, transform.rotation) as GameObject;
			
			yield return null;
		}//end of turrent gens
		
	}
	
}
