using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public static UIManager Instance;

	public Text moneyText;

	public Text messageText;

	public Slider camSLider;

	public InputField cheatInput;

	public GameObject selfieUi;

	public GameObject logo;

	public GameObject flash;

	/// <summary>
	/// The kill messages for a right-foot and a left-foot kick.
	/// </summary>
	public GameObject rightFootMessage, leftFootMessage;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the balance from the start; it runs after Inventory.Awake has loaded the saved money.
	/// </summary>
	private void Start()
	{
		UpdateMoneyText();
	}

	public void UpdateMoneyText()
	{
		moneyText.text = "$" + Bank.Instance.MyMoney;
	}

	public void ShowOtherMessage(string message)
	{
		messageText.text = message;
	}

	public void Flash()
	{
		flash.SetActive(true);
		Invoke("HideFlash", 0.1f);
	}

	private void HideFlash()
	{
		flash.SetActive(false);
	}

	public void EnableSelfieUI(bool active)
	{
		selfieUi.SetActive(active);
	}

	public void ShowActionMessage(bool rightFoot)
	{
		if (rightFoot)
		{
			rightFootMessage.SetActive(true);
		}
		else
		{
			leftFootMessage.SetActive(true);
		}
		Invoke("HideActionMessage", 2f);
	}

	private void HideActionMessage()
	{
		rightFootMessage.SetActive(false);
		leftFootMessage.SetActive(false);
	}
}
