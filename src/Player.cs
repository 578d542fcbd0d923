/*
 * Holds the player's health, lowered by TakeDamage, and shows or hides the selfie camera's object.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public Camera selfieCam;

	public PlayerController controller;

	public PlayerGaze gb;

	public int health = 100;

	public void TakeDamage(int damage)
	{
		health -= damage;
	}

	public void EnableSelfieMode(bool active)
	{
		selfieCam.gameObject.SetActive(active);
	}
}
