/*
 * Shows a floating number for damage or healing. StartPopup colours and formats the amount and
 * places it 1.2 units above the target. Update drifts it up 0.1 units per second, and it destroys
 * itself after one second.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class PopupText : MonoBehaviour
{

    TextMeshPro text;

    void OnEnable()
    {
        text = transform.gameObject.GetComponent<TextMeshPro>();
    }

    // Update is called once per frame
    void Update()
    {
        float yPos = 0.1f;
        transform.position += new Vector3(0, yPos) * Time.deltaTime;


    }

    public void StartPopup(float amount, GameObject go, string type)
    {
        if(type == "Damage")
        {
            text.color = new Color32(255,50,0,255);
            // "f0" rounds to a whole number, so 12.6 shows as "-13". A type other than Damage or
            // Heal keeps the prefab's text and colour.
            text.text = "-" + amount.ToString("f0");
        }
        else if(type == "Heal")
        {
            text.color = new Color32(0, 219, 10, 255);
            text.text = "+" + amount.ToString("f0");
        }


        transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, go.transform.position.y + 1.2f, go.transform.position.z);
        StartCoroutine(timer());
    }

    IEnumerator timer()
    {
        yield return new WaitForSeconds(1f);

        Destroy(gameObject);
    }
}
