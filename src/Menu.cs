/*
 * Button handlers: Play loads the "Game" scene and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{

	public void Play ()
	{
		SceneManager.LoadScene ( "Game" );
	}

	public void Quit ()
	{
		Application.Quit ();
	}
}
