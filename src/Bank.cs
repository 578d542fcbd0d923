using System;
using UnityEngine;

public class Bank : MonoBehaviour
{
	public static Bank Instance;

	public int MyMoney = 100;

	private void Awake()
	{
		Instance = this;
	}

	public void CollectMoney(int moneyIGot)
	{
		MyMoney += moneyIGot;
		UIManager.Instance.UpdateMoneyText();
	}

	public void DeductMoney(int deduct)
	{
		MyMoney -= deduct;
		UIManager.Instance.UpdateMoneyText();
	}

	public string GetTime()
	{
		// Gives for example "Mon     14:30": a three-letter day, five spaces, then hour and
		// two-digit minute.
		return DateTime.Today.DayOfWeek.ToString().Substring(0, 3) + "     " + DateTime.Now.Hour + ":" + DateTime.Now.Minute.ToString("00");
	}
}
