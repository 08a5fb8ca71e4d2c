/*
 * Scrolls the object along its negative local X axis by vitesse units every frame and snaps it
 * back to its start position once the travelled distance exceeds distanceDeplacement.
 */
using UnityEngine;

public class MouvementNuage : MonoBehaviour {

    public float distanceDeplacement;
    public float vitesse;

    private Vector3 positionInit;
    private float distanceParcouru;

	// Use this for initialization
	void Start () {
        positionInit = this.transform.position;
	}
	
	// Update is called once per frame
        void Update()
        {
            transform.Translate(-vitesse, 0, 0);
            distanceParcouru += vitesse;
            // With vitesse 0.5 and distanceDeplacement 10, the reset happens on frame 21, at 10.5.
            if(distanceParcouru > distanceDeplacement)
            {
                transform.position = positionInit;
                distanceParcouru = 0;
            }
        }
}
