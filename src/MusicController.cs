/*
 * Keeps its music source alive across scene loads and stops it whenever the active scene is named
 * "Main".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicController : MonoBehaviour
{
    public AudioSource musSource;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        musSource.Play();
    }

    private void Update()
    {
        if(SceneManager.GetActiveScene().name == "Main")
        {
            musSource.Stop();
        }
    }
}
