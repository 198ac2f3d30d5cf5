/*
 * Keeps one fighter's stats panel up to date every frame. Start decides whether the assigned
 * object is the player or the enemy. Update then draws that fighter's health bar and its attack,
 * magic and heal values, and always shows the enemy's name. The eight move pips always follow the
 * object named "Player", whichever fighter this panel shows.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerInfoVisuals : MonoBehaviour
{

    /// <summary>
    /// Only one of these two references is set, depending on which component the assigned object
    /// carries.
    /// </summary>
    private Player playerInfo;
    private Enemy enemyInfo;

    /// <summary>
    /// The fighter this panel shows. It must carry either a Player or an Enemy component.
    /// </summary>
    public GameObject player;

    [SerializeField]
    private TextMeshProUGUI enemyName;
    public TextMeshProUGUI baseAttackStat_Text;
    public TextMeshProUGUI baseMagicStat_Text;
    public TextMeshProUGUI baseHealStat_Text;

    /// <summary>
    /// Its x scale serves as the health bar fill, running from 0 (empty) to 1 (full).
    /// </summary>
    public GameObject healthRemaining;

    /// <summary>
    /// The eight move pips. The first N are shown when the player has N moves left.
    /// </summary>
    [SerializeField]
    GameObject move1;
    [SerializeField]
    GameObject move2;
    [SerializeField]
    GameObject move3;
    [SerializeField]
    GameObject move4;
    [SerializeField]
    GameObject move5;
    [SerializeField]
    GameObject move6;
    [SerializeField]
    GameObject move7;
    [SerializeField]
    GameObject move8;


    // Start is called before the first frame update
    void Start()
    {
        // A missing component reads as false here. Any object without Player is treated as an
        // enemy.
        if(player.GetComponent<Player>())
        {
            playerInfo = player.GetComponent<Player>();
        }
        else
        {
            enemyInfo = player.GetComponent<Enemy>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        // Searched by name each frame. Both the player's and the enemy's panels show the enemy's
        // name.
        enemyName.text = GameObject.Find("Enemy").GetComponent<Enemy>().enemyName; 
        
        if(player.GetComponent<Player>())
        {
            // The fill ratio is current over maximum health. An enemy at 150 of 375 gives 0.4, so
            // the bar is drawn at 40 percent width.
            healthRemaining.transform.localScale = new Vector3(playerInfo.currentHealth/playerInfo.startingHealth, 1, 1);
            // "F0" rounds to a whole number, so 11.4 shows as "11" and 11.6 as "12".
            baseAttackStat_Text.text = playerInfo.attackVal.ToString("F0");
            baseMagicStat_Text.text = playerInfo.magicVal.ToString("F0");
            baseHealStat_Text.text = playerInfo.healVal.ToString("F0");
        }
        else
        {   
            // Same fill ratio for an enemy. Its maximum is the randomly scaled startingHealth set
            // in SpawnEnemy, and Enemy.Update keeps current health between 0 and that maximum.
            healthRemaining.transform.localScale = new Vector3(enemyInfo.currentHealth/enemyInfo.startingHealth, 1, 1);
            baseAttackStat_Text.text = enemyInfo.attackVal.ToString("F0");
            baseMagicStat_Text.text = enemyInfo.magicVal.ToString("F0");
            baseHealStat_Text.text = enemyInfo.healVal.ToString("F0");
        }

        // Moves are read from the object named "Player", not from the fighter this panel shows.
        switch (GameObject.Find("Player").GetComponent<Player>().currentMoves)
        {
            // With no moves left, every pip is hidden.
            case 0:
                move1.GetComponent<Image>().enabled = false;
                move2.GetComponent<Image>().enabled = false;
                move3.GetComponent<Image>().enabled = false;
                move4.GetComponent<Image>().enabled = false;
                move5.GetComponent<Image>().enabled = false;
                move6.GetComponent<Image>().enabled = false;
                move7.GetComponent<Image>().enabled = false;
                move8.GetComponent<Image>().enabled = false;
                break;
            case 1:
                move1.GetComponent<Image>().enabled = true;
                move2.GetComponent<Image>().enabled = false;
                move3.GetComponent<Image>().enabled = false;
                move4.GetComponent<Image>().enabled = false;
                move5.GetComponent<Image>().enabled = false;
                move6.GetComponent<Image>().enabled = false;
                move7.GetComponent<Image>().enabled = false;
                move8.GetComponent<Image>().enabled = false;
                break;
            case 2:
                move1.GetComponent<Image>().enabled = true;
                move2.GetComponent<Image>().enabled = true;
                move3.GetComponent<Image>().enabled = false;
                move4.GetComponent<Image>().enabled = false;
                move5.GetComponent<Image>().enabled = false;
                move6.GetComponent<Image>().enabled = false;
                move7.GetComponent<Image>().enabled = false;
                move8.GetComponent<Image>().enabled = false;
                break;
            // Example: 3 moves shows pips 1 to 3 and hides pips 4 to 8.
            case 3:
                move1.GetComponent<Image>().enabled = true;
                move2.GetComponent<Image>().enabled = true;
                move3.GetComponent<Image>().enabled = true;
                move4.GetComponent<Image>().enabled = false;
                move5.GetComponent<Image>().enabled = false;
                move6.GetComponent<Image>().enabled = false;
                move7.GetComponent<Image>().enabled = false;
                move8.GetComponent<Image>().enabled = false;
                break;
            case 4:
                move1.GetComponent<Image>().enabled = true;
                move2.GetComponent<Image>().enabled = true;
                move3.GetComponent<Image>().enabled = true;
                move4.GetComponent<Image>().enabled = true;
                move5.GetComponent<Image>().enabled = false;
                move6.GetComponent<Image>().enabled = false;
                move7.GetComponent<Image>().enabled = false;
                move8.GetComponent<Image>().enabled = false;
                break;
            case 5: 
                move1.GetComponent<Image>().enabled = true;
                move2.GetComponent<Image>().enabled = true;
                move3.GetComponent<Image>().enabled = true;
                move4.GetComponent<Image>().enabled = true;
                move5.GetComponent<Image>().enabled = true;
                move6.GetComponent<Image>().enabled = false;
                move7.GetComponent<Image>().enabled = false;
                move8.GetComponent<Image>().enabled = false;
                break;
            case 6: 
                move1.GetComponent<Image>().enabled = true;
                move2.GetComponent<Image>().enabled = true;
                move3.GetComponent<Image>().enabled = true;
                move4.GetComponent<Image>().enabled = true;
                move5.GetComponent<Image>().enabled = true;
                move6.GetComponent<Image>().enabled = true;
                move7.GetComponent<Image>().enabled = false;
                move8.GetComponent<Image>().enabled = false;
                break;
            case 7: 
                move1.GetComponent<Image>().enabled = true;
                move2.GetComponent<Image>().enabled = true;
                move3.GetComponent<Image>().enabled = true;
                move4.GetComponent<Image>().enabled = true;
                move5.GetComponent<Image>().enabled = true;
                move6.GetComponent<Image>().enabled = true;
                move7.GetComponent<Image>().enabled = true;
                move8.GetComponent<Image>().enabled = false;
                break;
            // Eight is the highest value handled. Values above 8 or below 0 match no case, and the
            // pips keep what they showed last frame.
            case 8: 
                move1.GetComponent<Image>().enabled = true;
                move2.GetComponent<Image>().enabled = true;
                move3.GetComponent<Image>().enabled = true;
                move4.GetComponent<Image>().enabled = true;
                move5.GetComponent<Image>().enabled = true;
                move6.GetComponent<Image>().enabled = true;
                move7.GetComponent<Image>().enabled = true;
                move8.GetComponent<Image>().enabled = true;
                break;
        
        }
    }
}
