/*
 * A card data asset, made from the editor's Create menu, that holds a card's name, cost, type,
 * stats and art.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "New Card", menuName = "Card")]
public class card : ScriptableObject 
{
	public string cardName; //Untyped card fields
	public string description;
	public int cost;
	public string type;
	public float attack;
	public float magic;
    public float heal;
	public float defence;
	public Sprite art;
}
