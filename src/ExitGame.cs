using UnityEngine;

/// <summary>
/// Exit game.
/// </summary>
public class ExitGame : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Yes this instance.
    /// </summary>
    public void Yes()
    {
        // Quits the application; this has no effect in the editor.
        Application.Quit();
    }

    /// <summary>
    /// No this instance.
    /// </summary>
    public void No()
    {
        // Declining destroys the whole dialog object.
        Destroy(this.gameObject);
    }
}
