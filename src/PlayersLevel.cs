/*
 * Fills the TextMesh on the same object with a rich-text panel showing the top score, the
 * currentLevel field and a fixed task list.
 */
using UnityEngine;

public class PlayersLevel : MonoBehaviour {

	public int currentLevel = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetLevelText(int level, float topScore){
		
		// topScore goes into the string with default float formatting.
		GetComponent<TextMesh>().text = "<size=120> <color=#800000ff>Top Score: </color></size><size=120>" + topScore + "</size>\n\n<size=120> <color=#800000ff>Current level: </color></size><size=120>" + currentLevel.ToString() + "</size>\n\n<size=120> <color=black>Tasks: </color></size>\n<size=100> <color=black>- Kill enemy samurai </color></size>\n<size=100> <color=black>- Run 50 meters </color></size>\n<size=100> <color=black>- Use left and right attacks </color></size>";
	}
}
