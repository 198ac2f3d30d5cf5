/*
 * Plays a timed intro: three text objects appear one after another with pauses, then scene index 2
 * loads. Pressing Escape loads it at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
    [SerializeField] GameObject text1;
    [SerializeField] GameObject text2;
    [SerializeField] GameObject text3;

    void Start()
    {
        StartCoroutine(IntroTimer());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(2);
        }
    }

    /// <summary>
    /// Timeline: a 0.25 s lead-in, text1 for 3 s, text2 for 4 s and text3 for 3 s, each followed by
    /// 1 s blank. The scene changes about 13.25 s after Start.
    /// </summary>
    IEnumerator IntroTimer()
    {
        yield return new WaitForSeconds(.25f);
        text1.SetActive(true);
        yield return new WaitForSeconds(3f);
        text1.SetActive(false);
        yield return new WaitForSeconds(1f);

        text2.SetActive(true);
        yield return new WaitForSeconds(4f);
        text2.SetActive(false);
        yield return new WaitForSeconds(1f);


        text3.SetActive(true);
        yield return new WaitForSeconds(3f);
        text3.SetActive(false);
        yield return new WaitForSeconds(1f);

        SceneManager.LoadScene(2);
    }

}
