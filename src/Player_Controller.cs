using UnityEngine;

public class Player_Controller : MonoBehaviour
{
    public GameObject pauseMenuGO;

    // Start is called before the first frame update
    void Start()
    {
        // Starts hidden so the first Escape press opens it.
        pauseMenuGO.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
		{
			// activeInHierarchy also reads false when a parent is inactive, not only when this
			// menu is.
			if(!pauseMenuGO.activeInHierarchy)
			{
				pauseMenuGO.SetActive(true);
			}
			else
			{
				pauseMenuGO.SetActive(false);
			}
		}
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
