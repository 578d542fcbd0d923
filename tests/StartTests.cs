/*
 * Checks the bank on its own in a bare scene, and runs the example program end to end through its
 * console output.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void CollectMoneyAddsToBankAndMoneyText()
    {
        // Starts from an empty scene. The bank begins at 100, so collecting 200 gives 300, and the
        // label updates through the UI manager created after it.
        Host.Reset();
        Bank bank = new GameObject("Bank").AddComponent<Bank>();
        UIManager ui = new GameObject("UI").AddComponent<UIManager>();
        ui.moneyText = new GameObject("Money").AddComponent<Text>();
        bank.CollectMoney(200);
        Assert.Equal(300, bank.MyMoney);
        Assert.Equal("$300", ui.moneyText.text);
    }

    [Fact]
    public void ExampleBootsToTheGameAndPlays()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // Console output is restored in finally so a throwing run does not leave it redirected.
        try { Program.Main(); } finally { Console.SetOut(console); }
        Assert.Contains("People spawned: 15", output.ToString());
        Assert.Contains("Cheat GIANTS: Cheat Activated!", output.ToString());
        Assert.Contains("lambo(Clone) at (0.0, 0.0, 5.0)", output.ToString());
        Assert.Contains("ShowBanner, ShowAD2, carvideo", output.ToString());
    }
}
