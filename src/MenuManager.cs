/*
 * Button handlers: load a scene with the time scale reset to normal, or open a given URL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour 
{
	public void LoadLevel(string levelName)
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene(levelName);
	}

	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}
}
