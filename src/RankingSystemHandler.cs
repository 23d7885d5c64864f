using UnityEngine;

/// <summary>
/// Empty handler; its Start and Update do nothing.
/// </summary>
public class RankingSystemHandler : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
