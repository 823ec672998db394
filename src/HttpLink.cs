/*
 * Opens the configured url when the object is clicked.
 */
using UnityEngine;

public class HttpLink : MonoBehaviour
{
	public string url;

	void Start ()
	{
	}
	
	void OnMouseUp ()
	{
		Application.OpenURL (url);
	}
}
