/*
 * Empty behaviour: its Start and Update hooks do nothing.
 */
using UnityEngine;

public class LogoSound : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
	}
}
