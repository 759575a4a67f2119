using UnityEngine;
using UnityEngine.UI;

public class MapLevelNumber : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The grandparent must be named "Level" plus an integer, e.g. "Level12" gives 12; other
        // names throw.
        int number = int.Parse(transform.parent.parent.name.Replace("Level", ""));
        GetComponent<Text>().text = ""+number;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
