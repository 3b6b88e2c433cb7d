/*
 * Loads the scene at build index 0 as soon as this component starts.
 */
using UnityEngine;

public class ForwardToFirstScene : MonoBehaviour {

	void Start()
	{
		Application.LoadLevel(0);
	}
}
