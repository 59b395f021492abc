using UnityEngine;

public class BloodSplatter : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        Color tempC = renderer.material.GetColor("_MultColor");
        // Each frame moves 1.5 × deltaTime of the way to white, so the fade slows as it nears
        // white.
        renderer.material.SetColor("_MultColor", Color.Lerp(tempC, Color.white, Time.deltaTime * 1.5f));
    }

    void OnEnable(){
        // Every time it is enabled the splatter restarts from black.
        renderer.material.SetColor("_MultColor", Color.black);
    }
}
