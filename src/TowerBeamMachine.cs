/*
 * Turns the beam on, then every 0.5 seconds rotates the turret to rotateFactor, yRot[0] and
 * yRot[1] in turn. After the third turn it stops and destroys itself two seconds later.
 */
using UnityEngine;

public class TowerBeamMachine : MonoBehaviour {

	public GameObject turnet;
	public GameObject beam;
	public float[] yRot;
	public float rotateFactor;
	int rotateCount;
	void Start () 
	{
		beam.SetActive(true);
		InvokeRepeating("RotateTurnet",0.1f,0.5f);
	}

	void RotateTurnet()
	{
		iTween.RotateTo(turnet, iTween.Hash("y", rotateFactor, "time", Time.deltaTime * 100));
		rotateCount++;
		if(rotateCount == 1)
			rotateFactor = yRot[0];
		else if (rotateCount == 2)
			rotateFactor = yRot[1];
		else if  (rotateCount == 3)
		{
			CancelInvoke("RotateTurnet");
			Destroy(gameObject,2);
		}
	}
}
