using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneChange : MonoBehaviour {

	
	// Public function that accepts string name and loads that scene 
   public void ChangeScene (string sceneName)
	{
		// sceneName must name a scene included in the build.
		Application.LoadLevel(sceneName);
	}

	public void Escape()
	{
		// Has no effect inside the Unity editor.
		Application.Quit();
	}


}
