/*
 * Caches this object's transform and stores its starting world position; the per-frame update does
 * nothing.
 */
using UnityEngine;

public class PositionSetting: MonoBehaviour {

    private Transform cachedTransform;

    private Vector3 startingPos;

    void Start() {
        cachedTransform = transform;
        startingPos = cachedTransform.position; 
        }
	
	// Update is called once per frame
	void Update () {
       
        }
    }
