/*
 * Places a gate, taken from this object's children, ahead of the player each time placeGate is
 * set. It then stores that gate in the TutorialStatus slot chosen by this object's name.
 */
using UnityEngine;

public class GatesMaker : MonoBehaviour {

	public TutorialStatus m_TutorialStatus;
	
	public bool placeGate;
	public Transform playerTrans;
	public Transform[] gatesTrans;
	
	int i, gateCount;
	public float maxDistanceX = 5f;
	public float distanceZ = 50f;
	
	void Start () {
		
		// The array follows the hierarchy order of the children, and the field i starts at its
		// default of 0.
		gatesTrans = new Transform[transform.childCount];
		
		foreach (Transform child in transform) {
			gatesTrans[i] = child;
			i++;
		}
		
	}
	
	void FixedUpdate(){
		if(placeGate){
			// Clearing the flag first means one request places one gate on the next physics step.
			placeGate = false;
			SetPosition(gatesTrans[gateCount]);
			
			if(name == "GatesMakerHorse"){
				m_TutorialStatus.currentHorseGate = gatesTrans[gateCount];
			}
			if(name == "GatesMakerFoot"){
				m_TutorialStatus.currentFootGate = gatesTrans[gateCount];
			}
			if(name == "EnemyMakerHorse"){
				m_TutorialStatus.currentHorseTarget = gatesTrans[gateCount];
			}
		}
	}
	
	
	void SetPosition(Transform gate){
		
		float hMod = 0;
		
		if(name == "GatesMakerHorse"){
			hMod = 0;
		}
		if(name == "GatesMakerFoot"){
			hMod = 0;
		}
		if(name == "EnemyMakerHorse"){
			hMod = 0;
		}
		
		
		
		// x is random within ±maxDistanceX and z is distanceZ past the player. The ray then drops
		// from height 8 (plus hMod) up to 15 units onto layer 11; on a miss the gate stays at
		// height 8.
		gate.position = new Vector3(Random.Range(-maxDistanceX, maxDistanceX), 8, playerTrans.position.z + distanceZ);
		
		Ray gateHeightRay = new Ray(gate.position  + new Vector3(0,hMod,0), -Vector3.up);

		RaycastHit gateHeightRayRayHit;
		int layerMask = 1 << 11;
		if (Physics.Raycast(gateHeightRay, out gateHeightRayRayHit, 15, layerMask))
		{				

			gate.position = gateHeightRayRayHit.point + Vector3.up * hMod;
		}
		if(gate.gameObject.GetComponent<HorseTarget>()){
			gate.gameObject.GetComponent<HorseTarget>().hit = false;
		}
	}
}
