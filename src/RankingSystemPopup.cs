using UnityEngine;

/// <summary>
/// Empty popup; its Start and Update do nothing.
/// </summary>
public class RankingSystemPopup : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
