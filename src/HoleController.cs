using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using DalriroCrossplatformAudio;

public class HoleController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	/// <summary>
	/// Entering this trigger runs no logic; the handler is empty.
	/// </summary>
	public void OnTriggerEnter(Collider collider)
	{
	}
}
