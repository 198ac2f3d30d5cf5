/*
 * Fills in a card's on-screen face from the public values on this component. At Start it resets
 * the scale, finds the art and type-background images by child name, picks a background sprite
 * from the card's type, and writes the name, description, cost and stats into their text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardController : MonoBehaviour
{
    //card variables typed separate to work with battle scripts
    public string thisCardName;
    public string thisCardDesc;
    public int thisCardCost;
    public string thisCardType;
    public float thisCardAttack;
    public float thisCardMagic;
    public float thisCardHeal;
    public Sprite thisCardArt;
    public Sprite fireBG;
    public Sprite waterBG;
    public Sprite earthBG;
    public Sprite natureBG;
    public Sprite airBG;

    [SerializeField]
    private TextMeshProUGUI cardNameText;
    [SerializeField]
    private TextMeshProUGUI cardDescText;
    [SerializeField]
    private TextMeshProUGUI cardCostText;
    [SerializeField]
    private TextMeshProUGUI cardAttackText;
    [SerializeField]
    private TextMeshProUGUI cardMagicText;
    [SerializeField]
    private TextMeshProUGUI cardHealText;
    [SerializeField]
    private Image cardBackground;
    [SerializeField]
    private Image cardArt;

    public void Start()
    {
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        // The child objects are found by exact name, so renaming "Card_Image_BG", "Card_Image" or
        // "Card_Type_BG" in the prefab breaks this lookup.
        cardArt = gameObject.transform.Find("Card_Image_BG").Find("Card_Image").GetComponent<Image>();
        cardBackground = gameObject.transform.Find("Card_Type_BG").GetComponent<Image>();

        // The match is exact and case-sensitive. A type such as "Fire" or an unknown type matches
        // no case, and the background keeps whatever sprite it already had.
        switch (thisCardType)
        {
            case "fire":
                cardBackground.sprite = fireBG;
                break;
            case "water":
                cardBackground.sprite = waterBG;
                break;
            case "earth":
                cardBackground.sprite = earthBG;
                break;
            case "nature":
                cardBackground.sprite = natureBG;
                break;
            case "air":
                cardBackground.sprite = airBG;
                break;
        }

        cardNameText.text = thisCardName;
        cardDescText.text = thisCardDesc;
        cardCostText.text = thisCardCost.ToString();
        // These are floats, so a whole value prints as "12" and a fractional one as something like
        // "12.5".
        cardAttackText.text = thisCardAttack.ToString();
        cardMagicText.text = thisCardMagic.ToString();
        cardHealText.text = thisCardHeal.ToString();
        cardArt.sprite = thisCardArt;
    }
}
