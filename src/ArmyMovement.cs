/*
 * Revives every army member once GameStatus counts ten or more kills without damage, then zeroes
 * that counter. Each frame armyActive becomes true when any member object is named RoninArmy.
 */
using UnityEngine;
using System.Linq;

public class ArmyMovement : MonoBehaviour {

	public GameStatus m_GameStatus;
	public Transform[] armyMembers;
	public Transform playerObject;
	bool[] armyNames;
	public bool armyActive;
	// Use this for initialization
	void Start () {
		armyNames = new bool[armyMembers.Length];
	}
	
	// Update is called once per frame
	void Update () {

		if(m_GameStatus.numOfKillsNoDamageArmy >= 10)
		{
			ActivateArmy();
			m_GameStatus.numOfKillsNoDamageArmy = 0;
		}
			
		for(int i = 0;i < armyMembers.Length;i++)
		{
			if(armyMembers[i].name == "RoninArmy")
			{
				armyNames[i] = true;
			}else{
				armyNames[i] = false;
			}
		}

		// With no members, All returns true, so armyActive stays false.
		if(armyNames.All(x => x == false))
		{
			armyActive = false;
		}else{
			armyActive = true;
		}
	}

	public void ActivateArmy()
	{
		for(int i = 0;i < armyMembers.Length;i++)
		{
			armyMembers[i].gameObject.GetComponent<RoninArmyMovement>().Revive();
		}
	}
}
