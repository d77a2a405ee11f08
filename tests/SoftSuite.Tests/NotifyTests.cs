/*
 * Checks the notice panels: Messenger and GlobalNotify text, colour and buttons, the delayed
 * removal of a cloned notice counted in frames, and the forms Labs_Linear creates.
 */
using UnityEngine;
using Xunit;

public class NotifyTests : SceneTest
{
    [Fact]
    public void MessengerShowsAColouredMessageAndClosesIt()
    {
        Start();
        // Colour parts are given from 0 to 255 and shown divided by 255, so 180 prints as 0.706.
        Do("Messenger.setColorAndMessage \"Saved now\" 180,0,0", "Messenger.closeNotify");
        Assert.Contains("Messenger.message: Saved now\nMessenger.notifySpace colour: RGBA(0.706, 0.000, 0.000, 1.000)\nMessenger.notify shown\nMessenger.notify hidden", Screen);
    }

    [Fact]
    public void GlobalNotifyIsClosableOrMinimisableAndRemovesItsClone()
    {
        Start();
        // The last argument chooses whether the close button or the minimise button is shown.
        Do("GlobalNotify.setColorAndMessage Hi 0,150,136 on");
        Assert.Contains("GlobalNotify.close shown", Screen);
        Do("GlobalNotify.setColorAndMessage Hi 0,150,136 off", "GlobalNotify.closeNotify");
        Assert.Contains("GlobalNotify.close hidden\nGlobalNotify.minimize shown\nGlobalNotify.notify hidden", Screen);
        Do("GlobalNotify.cerrarClon");
        Assert.Contains("GlobalNotify destroyed", Screen);
        Assert.Null(Player.Find("GlobalNotify"));
    }

    [Fact]
    public void ClonedNotificationIsGoneHalfASecondAfterClosing()
    {
        Start();
        Do("MainController.calibrateLightDiscrimination");
        Assert.Contains("MainController.GlobNotyPrefab#1.notifyText: Calibrating Device.", Screen);
        Do("MainController.GlobNotyPrefab#1.destruirNotify");
        // Removal is delayed: the clone is still there after 24 frames and gone after the 25th.
        Player.Frames(24);
        Assert.DoesNotContain("destroyed", Screen);
        Player.Frames(1);
        Assert.Contains("MainController.GlobNotyPrefab#1 destroyed", Screen);
    }

    [Fact]
    public void LabsLinearCreatesATitledFormAndAUserForm()
    {
        Start();
        // crearFormulario takes the rest of the command as the form title.
        Do("Labs_Linear.crearFormulario New subject", "Labs_Linear.implementarCrearUsuario");
        Assert.Contains("Labs_Linear.formPrefab#1 shown\nLabs_Linear.formPrefab#1.tittle: New subject", Screen);
        Assert.Contains("Labs_Linear.formatoPrefab#1 shown", Screen);
    }
}
