/*
 * Checks settings that last past a start or run over time: the language saved to the Language
 * file, the first-time configuration stepped frame by frame, the custom light rows and the data
 * frame built from them, and the logo and exit commands.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : SceneTest
{
    [Fact]
    public void SpanishIsSavedAndTakenAtTheNextStart()
    {
        Start();
        Do("MainController.spanish = on", "MainController.setLanguage");
        // The saved text has a leading $ before the language name.
        Assert.Equal("$Spanish", Saved("Language"));
        Assert.Contains("Translator.spanish shown", Screen);
        Start();
        Assert.Contains("Translator.spanish shown", Screen);
        Assert.Contains("MainController.spanishMain on", Screen);
    }

    [Fact]
    public void FirstTimeConfigurationIsReadyAfterFourteenSeconds()
    {
        Start();
        Do("MainController.iniciarTransicion");
        // After 690 frames the second package shows but not Ready. After 15 more, 705 in all, the
        // third package and Ready appear.
        Player.Frames(690);
        Assert.Contains("MainController.paquete2 shown", Screen);
        Assert.DoesNotContain("Ready", Screen);
        Player.Frames(15);
        Assert.Contains("MainController.paquete3 shown", Screen);
        Assert.Contains("MainController.configured: Ready\nMainController.imageDone shown", Screen);
    }

    [Fact]
    public void CustomLightSequenceRowsAreAddedListedAndCleared()
    {
        Start();
        // With no LED values entered, adding makes no row.
        Do("MainController.agregarSettingLight");
        Assert.DoesNotContain("userPrefabLight#", Screen);
        // An empty time is listed as 0, and led1 is cleared after each add. The second add, with
        // nothing filled in again, makes no row, so the third add becomes #2.
        Do("MainController.led1 = 3", "MainController.agregarSettingLight", "MainController.led2 = 4", "MainController.courtTime = 9", "MainController.agregarSettingLight");
        Assert.Contains("MainController.userPrefabLight#1.itemUno: 3\nMainController.userPrefabLight#1.itemTres: 0\nMainController.led1: \n", Screen);
        Assert.Contains("MainController.userPrefabLight#2.itemDos: 4\nMainController.userPrefabLight#2.itemTres: 9", Screen);
        Do("MainController.enviarTramaDatos");
        // Each row prints as time, first LED, second LED, so the rows give 0,3, and 9,,4.
        Assert.EndsWith("0,3,\n9,,4\n", Screen);
        // Clearing destroys both rows, and sending afterwards prints nothing more.
        Do("MainController.eliminarResultadosCustom", "MainController.enviarTramaDatos");
        Assert.EndsWith("MainController.userPrefabLight#1 destroyed\nMainController.userPrefabLight#2 destroyed\n", Screen);
    }

    [Fact]
    public void LogoOpensTheVendorAndExitEndsTheProgram()
    {
        Start();
        Do("MainController.clickLogo");
        Assert.Contains("http://www.vendor.example/", Screen);
        Assert.False(Player.quit);
        Do("MainController.salirDeApp");
        Assert.True(Player.quit);
    }
}
