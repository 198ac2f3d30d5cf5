/*
 * Holds the player's stats, health and moves, and turns resolved card values into timed actions.
 * Action sends Attack and Magic to AttackTimer, which multiplies by the matching stat and damages
 * the target's Enemy after an animation delay, and sends Heal to HealTimer. TakeDamage rolls a
 * dodge against defenceVal, or else applies the damage after a delay with popup text. Death
 * reports the loss to Fight_Controller.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    public AudioSource effectsSource;
    public AudioClip[] hitClips;
    public AudioClip[] deathClips;
    public AudioClip[] dodgeClips;
    [SerializeField] public float startingHealth = 100f;
    public float attackVal = 10f;
    public float magicVal = 10f;
    public float healVal = 10f;
    public float defenceVal = 10f;

    /// <summary>
    /// Fight_Controller refills this to 8 at turn changes and after a win; CardCheck subtracts move
    /// costs from it.
    /// </summary>
    public int currentMoves = 8;

    private Fight_Controller FC;
    [SerializeField] GameObject target;
    [SerializeField] Animator playerAni;

    [SerializeField] public float currentHealth;

    bool dead;

    [SerializeField] GameObject damageText;
    [SerializeField] GameObject healText;
    [SerializeField] GameObject dodgeText;

    private void Start()
    {
        // Needs a scene object named "Fight_Controller" for the loss report in DeathTimer.
        FC = GameObject.Find("Fight_Controller").GetComponent<Fight_Controller>();
        currentHealth = startingHealth;
    }

    private void Update()
    {
        // Caps health after heals: HealTimer can overshoot, and this clamp pulls it back on the
        // next frame.
        if(currentHealth > startingHealth)
        {
            currentHealth = startingHealth;
        }
    }



    /// <summary>
    /// Action strings other than Attack, Magic and Heal do nothing.
    /// </summary>
    public void Action(float cardValue, string actionType)
    {
        if(actionType == "Attack")
        {
            StartCoroutine(AttackTimer(cardValue, attackVal));
            Debug.Log("PLAYER SHOULD ATTACK");
        }
        else if(actionType == "Magic")
        {
            StartCoroutine(AttackTimer(cardValue, magicVal));
            Debug.Log("PLAYER SHOULD DO MAGIC");
        }
        else if(actionType == "Heal")
        {
            StartCoroutine(HealTimer(cardValue));
            Debug.Log("PLAYER SHOULD HEAL");
        }
    }

    IEnumerator AttackTimer(float cardValue, float statVal)
    {
        // Example: a card value of 6 with attackVal 10 deals 60 damage, applied 1.25 s after the
        // call.
        float totalDamage = cardValue * statVal;


        yield return new WaitForSeconds(.5f);
        playerAni.ResetTrigger("Attack");
        playerAni.SetTrigger("Attack");
        yield return new WaitForSeconds(.75f);

        target.GetComponent<Enemy>().TakeDamage(totalDamage);
    }

    IEnumerator HealTimer(float cardValue)
    {
        float totalHeal = cardValue * healVal;

        yield return new WaitForSeconds(.5f);
        playerAni.ResetTrigger("Heal");

        playerAni.SetTrigger("Heal");

        GameObject tempText = Instantiate(healText, gameObject.transform.position, Quaternion.identity);
        tempText.transform.SetParent(gameObject.transform);
        tempText.GetComponent<PopupText>().StartPopup(totalHeal, gameObject, "Heal");

        yield return new WaitForSeconds(.5f);
        currentHealth += totalHeal;
    }

    public void TakeDamage(float damageAmount)
    {
        // The integer Random.Range yields 0 to 99, so defenceVal 10 dodges on 10 of 100 rolls, a
        // 10% chance. Each upgrade adds two points.
        if(Random.Range(0, 100) < defenceVal)
        {
            StartCoroutine(DodgeTimer());
        }
        else
        {
            StartCoroutine(TakeDamageTimer(damageAmount));
        }

    }

    IEnumerator TakeDamageTimer(float damageAmount)
    {
        // Damage, sound and popup land 1.25 s after TakeDamage is called.
        yield return new WaitForSeconds(1.25f);

        int rand = Random.Range(0, hitClips.Length);
        effectsSource.clip = hitClips[rand];
        effectsSource.Play();

        currentHealth -= damageAmount;
        playerAni.ResetTrigger("Damaged");
        playerAni.SetTrigger("Damaged");

        GameObject tempDamageText = Instantiate(damageText, gameObject.transform.position, Quaternion.identity);
        tempDamageText.transform.SetParent(gameObject.transform);

        tempDamageText.GetComponent<PopupText>().StartPopup(damageAmount, gameObject, "Damage");

        // Death starts once health reaches zero, and the loss screen follows about 3.1 s later.
        if (currentHealth <= 0)
        {
            StartCoroutine(DeathTimer());
        }
        
    }

    IEnumerator DeathTimer()
    {


        int rand = Random.Range(0, deathClips.Length);
        effectsSource.clip = deathClips[rand];
        effectsSource.Play();

        dead = false;

        yield return new WaitForSeconds(.1f);
        playerAni.ResetTrigger("Death");
        playerAni.SetTrigger("Death");


        yield return new WaitForSeconds(3);
        FC.GameLose();
    }

    IEnumerator DodgeTimer()
    {
        yield return new WaitForSeconds(.1f);
        int rand = Random.Range(0, dodgeClips.Length);
        effectsSource.clip = dodgeClips[rand];
        effectsSource.Play();

        GameObject tempDodgeText = Instantiate(dodgeText, gameObject.transform.position, Quaternion.identity);
        tempDodgeText.transform.SetParent(gameObject.transform);

        tempDodgeText.GetComponent<DodgeText>().StartPopup(gameObject);

        playerAni.ResetTrigger("Dodge");
        playerAni.SetTrigger("Dodge");
    }
}
