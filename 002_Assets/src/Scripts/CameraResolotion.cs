/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class CameraResolotion : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
