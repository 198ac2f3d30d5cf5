/*
 * Lets the player pick one stat upgrade after a win. Each button adds 2 to attack, heal or defence
 * and sets upgraded, which Update turns into disabling all three upgrade buttons and enabling
 * continue. Fight_Controller.ContinueBtn clears the flag before the next fight.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrades : MonoBehaviour
{
    private Player player;
    public bool upgraded;
    [SerializeField] Button attackUpBtn;
    [SerializeField] Button healUpBtn;
    [SerializeField] Button defenceUpBtn;
    [SerializeField] Button continueBtn;

    void Start()
    {
        // Requires a scene object named "Player".
        player = GameObject.Find("Player").GetComponent<Player>();

    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so button states always follow the flag.
        if (upgraded)
        {
            attackUpBtn.interactable = false;
            healUpBtn.interactable = false;
            defenceUpBtn.interactable = false;
            continueBtn.interactable = true;
        }
        else
        {
            attackUpBtn.interactable = true;
            healUpBtn.interactable = true;
            defenceUpBtn.interactable = true;
            continueBtn.interactable = false;
        }
    }

    public void UpgradeAttack()
    {
        player.attackVal += 2;
        upgraded = true;
    }

    public void UpgradeHeal()
    {
        player.healVal += 2;
        upgraded = true;
    }

    public void UpgradeDefence()
    {
        player.defenceVal += 2;
        upgraded = true;
    }
}
