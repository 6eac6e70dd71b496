/*
 * Opens one fixed web page through Application.OpenURL when called.
 */
using UnityEngine;

public class FacebookLink : MonoBehaviour 
{
	public void OpenFaceBookPage()
	{
		Application.OpenURL ("https://www.facebook.com/example.page");
	}
}
