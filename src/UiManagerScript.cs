using UnityEngine;

// This class implements callback methods for our buttons
public class UiManagerScript : MonoBehaviour 
{
    /// <summary>
    /// Scenes load by name, so these strings must match scene names in the build.
    /// </summary>
    public void StartGame() 
	{
        Application.LoadLevel("sample");
    }

    public void QuitGame() 
	{
        Application.Quit();
    }

    public void Credits() 
	{
        Application.LoadLevel("Credits");
    }
}
