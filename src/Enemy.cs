/*
 * Runs one opponent in the card fight. Start spawns a random enemy model as a child, scales its
 * health and attack by random factors and builds a random name. Attack either heals or strikes the
 * player. Player hits come through TakeDamage, which rolls for a dodge first. Each action is a
 * coroutine that plays a sound, sets an animator trigger and waits, then calls the fight
 * controller. Every path except a plain hit ends with EndOfTurn, and reaching zero health leads to
 * GameWin. Update keeps health between 0 and the maximum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Enemy : MonoBehaviour
{
    public AudioSource effectsSource;
    /// <summary>
    /// Used both when the enemy attacks and when it is hit.
    /// </summary>
    public AudioClip[] hitClips;
    public AudioClip[] deathClips;
    public AudioClip[] dodgeClips;

    private Fight_Controller FC;
    private Animator enemyAni;
    
    [SerializeField]
    public float currentHealth;

    public string enemyName;

    //Player stats and gameobject for state/value checking
    [SerializeField]
    private GameObject target;

    //Enemies for battle
    [SerializeField]
    private GameObject[] enemies;

    [SerializeField]
    private string[] firstNames;
    [SerializeField]
    private string[] lastNames;

    [SerializeField]
    private GameObject damageText;
    [SerializeField]
    private GameObject healText;
    [SerializeField]
    private GameObject dodgeText;

    //All starting values
    [SerializeField]
    public float startingHealth = 250f;
    public float attackVal = 10f;
    public float magicVal = 10f;
    public float healVal = 10f;
    public float defenceVal = 10f;

    private bool dead;

    void Start()
    {   
        FC = GameObject.Find("Fight_Controller").GetComponent<Fight_Controller>();
        currentHealth = startingHealth;
        SpawnEnemy();
        // Fetched after SpawnEnemy, so the Animator on the newly spawned model child is found.
        enemyAni = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {   
        // Looked up again every frame, so enemyAni always points at the current child Animator.
        enemyAni = GetComponentInChildren<Animator>();

        //Resets currentHealth if it goes over max
        if(currentHealth > startingHealth)
        {
            // Heals may push health over the maximum; the extra is cut off here on the next frame.
            currentHealth = startingHealth;
        }

        //Resets currentHealth if it goes under 0
        if(currentHealth < 0)
        {
            currentHealth = 0;
        }
    }

    //Spawns random enemy
    public void SpawnEnemy()
    {
        int randomEnemy = Random.Range(0, enemies.Length);
        // The integer form of Random.Range excludes the upper bound, so every index of enemies can
        // be picked.
        GameObject enemyObj = Instantiate(enemies[randomEnemy], transform.position, Quaternion.identity);
        enemyObj.transform.SetParent(gameObject.transform);
        // A negative x scale mirrors the model, turning it to face the other way.
        enemyObj.transform.localScale = new Vector3(-1, 1, 1);

        //Randomises enemy stats slightly
        float randomHealth = Random.Range(1.3f, 1.7f);
        // Example: 250 × 1.5 = 375. currentHealth starts full at the scaled value.
        startingHealth = startingHealth * randomHealth;
        currentHealth = startingHealth;

        int randomFirst = Random.Range(0, firstNames.Length);
        int randomLast = Random.Range(0, lastNames.Length);
        enemyName = firstNames[randomFirst] + " " + lastNames[randomLast];

        float randomAttack = Random.Range(1.1f, 1.2f);
        // Attack goes up by 10 to 20 percent, so 10 becomes between 11 and 12.
        attackVal = attackVal * randomAttack;

        float randomHeal = Random.Range(1.1f, 1.2f);
        healVal = attackVal * randomHeal;

        float randomDefenceVal = Random.Range(1f, 1.1f);
        defenceVal = attackVal * randomDefenceVal;
    }

    //Logic choice if enemy will attack or heal
    public void Attack()
    {   
        // This gives a value from 0 to 9. Values above 5 are 6 to 9, so there is a 40 percent
        // chance to heal, and only while health is below half.
        int randomPicker = Random.Range(0, 10);

        if(currentHealth < startingHealth/2 & randomPicker > 5)
        {   

            // Integer arguments give a whole multiplier from 3 to 10, so the heal is healVal times
            // 3 to 10.
            float randomMulti = Random.Range(3, 11);
            float healAmount = healVal * randomMulti;

            StartCoroutine(HealTimer(healAmount));
        }
        else
        {
            StartCoroutine(AttackTimer());
        }
    }
    
    //Logic to attack with random multipliers
    IEnumerator AttackTimer()
    {           
        // The integer form gives 4 to 7, so damage is attackVal times 4 to 7.
        float randomMultiplier = Random.Range(4, 8);

        float damage = attackVal * randomMultiplier;

        int randomClip = Random.Range(0, hitClips.Length);
            effectsSource.clip = hitClips[randomClip];
            effectsSource.Play();

        enemyAni.ResetTrigger("Attack");
        enemyAni.SetTrigger("Attack");

        // The first wait lets the attack animation play before damage lands. The second spaces out
        // the turn end, so the turn lasts about 2 seconds in total.
        yield return new WaitForSeconds(1);

        target.GetComponent<Player>().TakeDamage(damage);
        
        yield return new WaitForSeconds(1);
        
        Debug.Log("END OF ENEMY TURN");
        FC.EndOfTurn();
    }

    //Method for if player attacks
    public void TakeDamage(float damageAmount)
    {   
        //Decides if the enemy dodges
        if (Random.Range(0,100) < defenceVal)
        {
            StartCoroutine(DodgeTimer());
        }
        else
        {
            StartCoroutine(TakeDamageTimer(damageAmount));
        }
    }

    //Logic to heal given health with delay on action
    IEnumerator HealTimer(float healAmount)
    {   
        // The steps are spaced half a second apart: animation and popup first, then the health
        // change, then the end of the turn.
        yield return new WaitForSeconds(0.5f);
        
        enemyAni.ResetTrigger("Heal");
        enemyAni.SetTrigger("Heal");
        
        GameObject healObj = Instantiate(healText, gameObject.transform.position, Quaternion.identity);
        healObj.transform.SetParent(gameObject.transform);
        healObj.transform.localPosition = new Vector3(-5, 0, 0);

        healObj.GetComponent<PopupText>().StartPopup(healAmount, gameObject, "Heal");

        yield return new WaitForSeconds(0.5f);

        Debug.Log("Should have healed " + healAmount);
        currentHealth = currentHealth + healAmount;
        
        yield return new WaitForSeconds(0.5f);

        FC.EndOfTurn();
    }

    //Method to take damage, with delay on action and handles death
    IEnumerator TakeDamageTimer(float damageAmount)
    {
        // Unlike the dodge and heal paths, this coroutine does not call EndOfTurn itself. Health
        // may dip below zero here until Update clamps it.
        yield return new WaitForSeconds(1);

        int randomClip = Random.Range(0, hitClips.Length);
            effectsSource.clip = hitClips[randomClip];
            effectsSource.Play();

        enemyAni.ResetTrigger("Damaged");
        enemyAni.SetTrigger("Damaged");

        currentHealth = currentHealth - damageAmount;
        
        GameObject dmgObj = Instantiate(damageText, gameObject.transform.position, Quaternion.identity);
        dmgObj.transform.SetParent(gameObject.transform);
        dmgObj.transform.localPosition = new Vector3(0, 2, 0);

        dmgObj.GetComponent<PopupText>().StartPopup(damageAmount, gameObject, "Damage");

        // Death only starts a separate coroutine; the damage popup above has already been spawned.
        if(currentHealth <= 0)
        {
            StartCoroutine(DeathTimer());
        }
    }

    //Method to handle death, with delay on action
    IEnumerator DeathTimer()
    {
        Debug.Log("ENEMY DEAD");

        yield return new WaitForSeconds(0.1f);

        int randomClip = Random.Range(0, deathClips.Length);
            effectsSource.clip = deathClips[randomClip];
            effectsSource.Play();
            

        enemyAni.ResetTrigger("Death");
        enemyAni.SetTrigger("Death");

        // The 3-second wait lets the death animation and sound play before GameWin is called.
        yield return new WaitForSeconds(3);

        FC.GameWin();
    }

    //Method to dodge attack, with delay on action
    IEnumerator DodgeTimer()
    {
        yield return new WaitForSeconds(0.1f);

        int randomClip = Random.Range(0, dodgeClips.Length);
            effectsSource.clip = dodgeClips[randomClip];
            effectsSource.Play();

        GameObject dodgeObj = Instantiate(dodgeText, gameObject.transform.position, Quaternion.identity);
        dodgeObj.transform.SetParent(gameObject.transform);

        dodgeObj.GetComponent<DodgeText>().StartPopup(gameObject);

        enemyAni.ResetTrigger("Dodge");
        enemyAni.SetTrigger("Dodge");

        // Waits slightly over a second so the dodge popup and animation finish before the turn
        // passes.
        yield return new WaitForSeconds(1.1f);

        FC.EndOfTurn();
    }
}
