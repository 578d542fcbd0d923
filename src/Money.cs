/*
 * Serializable so Unity can serialize its single integer money total.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Money
{
    public int TotalMoney;
}
