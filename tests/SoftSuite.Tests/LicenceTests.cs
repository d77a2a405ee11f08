/*
 * Drives the licence checks made at start-up. Each test seeds or reads text files in the
 * LibrariesSE folder with Save and Saved, calls Start to build a fresh scene over the same working
 * folder, sends commands with Do and reads what the scene prints. A new start keeps that folder,
 * so whatever one start writes, such as the trial end date in idWinLogon0091, decides what the
 * next start shows.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LicenceTests : SceneTest
{
    [Fact]
    public void StartWithNothingSavedLooksUpThePcWithoutInternet()
    {
        // With no files saved, the start neither locks nor alerts; it reports the missing internet
        // access and disables the register control.
        Start();
        Assert.Contains("MainController.internetAccessNotGranted shown", Screen);
        Assert.Contains("MainController.initRegister not usable", Screen);
        Assert.DoesNotContain("canvasLocker shown", Screen);
    }

    [Fact]
    public void TrialNearItsEndAlertsAndExpiredTrialLocksTheRest()
    {
        // The trial end is kept as the text of DateTime.ToBinary. An end three days ahead raises
        // the trial alert but leaves the program open.
        Save("idWinLogon0091", DateTime.Now.AddDays(3).ToBinary().ToString());
        Start();
        Assert.Contains("MainController.alertTrial shown", Screen);
        Assert.DoesNotContain("canvasLocker shown", Screen);

        Save("idWinLogon0091", DateTime.Now.AddDays(-1).ToBinary().ToString());
        Start();
        Assert.Contains("Trial caducado", Screen);
        Assert.Contains("MainController.canvasLocker shown", Screen);
        Assert.DoesNotContain("alertTrial shown", Screen);
        // While locked, a database command is refused and reported as locked, but the logo still
        // opens the vendor's page.
        Do("DatabaseManager.createDB", "MainController.clickLogo");
        Assert.Contains("Locked: DatabaseManager.createDB", Screen);
        Assert.Contains("http://www.vendor.example/", Screen);
    }

    [Fact]
    public void TrialStartedFromTheToggleIsSeenAtTheNextStart()
    {
        Start();
        Do("MainController.iWantTrial = on", "MainController.ordenEnviarCorreo");
        Assert.Contains("MainController.selectYourDevice shown", Screen);
        // Starting a trial writes an end one month ahead. Only the date part is compared, so the
        // time of day the test runs at doesn't matter.
        Assert.Equal(DateTime.Now.AddMonths(1).Date, DateTime.FromBinary(long.Parse(Saved("idWinLogon0091"))).Date);
        Assert.Equal(MainController.IDPC.ToString(), Saved("IDPCE"));
        Start();
        Assert.Contains("MainController.estadoLicenciaMain: Trial License ::Click here::", Screen);
        Assert.DoesNotContain("canvasLocker shown", Screen);
    }

    [Fact]
    public void WrongCodeLeavesActivationDisabledAndLocksTheNextStart()
    {
        Save("IDPCE", "1000");
        Start();
        // Code 123 is refused by both the lock check and the main check, and they leave all three
        // activation buttons disabled.
        Do("MainController.enterCodeLock = 123", "MainController.verificarCodigoLock", "MainController.enterCodeMain = 123", "MainController.verificarCodigoMain");
        Assert.Contains("MainController.enterCodeButton not usable", Screen);
        Assert.Contains("MainController.enterCodeButtonMain not usable", Screen);
        Assert.Contains("MainController.botonActivacionLinear not usable", Screen);
        // activarLicencia still stores the last code entered in UniqueKey, yet the next start
        // locks again, so a stored code alone doesn't unlock.
        Do("MainController.activarLicencia");
        Assert.Equal("123", Saved("UniqueKey"));
        Start();
        Assert.Contains("MainController.canvasLocker shown", Screen);
        Assert.DoesNotContain("Standard License", Screen);
    }

    [Fact]
    public void RequestFieldsAreCopiedSwitchedAndTheIdRegistered()
    {
        Start();
        // Each pair copies one form's value into another: the linear menu code goes to the main
        // code, the linear licence code goes to the lock code, and the name and email go to the
        // main request.
        Do("MainController.onActivationLinearMenu = 11", "MainController.passArgumentToEnterMr",
            "MainController.LinearLicenseCode = 22", "MainController.setCodeToEnterLock",
            "MainController.nameOrOrganizationLinear = Lab", "MainController.emailLinear = a@b.c", "MainController.setTextForRequest");
        Assert.Contains("MainController.enterCodeMain: 11", Screen);
        Assert.Contains("MainController.enterCodeLock: 22", Screen);
        Assert.Contains("MainController.enterNameOrOrganizationMain: Lab\nMainController.enterEmailMain: a@b.c", Screen);
        Do("MainController.nameOrg = Uni", "MainController.emailSimple = u@v.w", "MainController.setTextForRequest2");
        Assert.Contains("MainController.enterNameOrOrganizationMain: Uni\nMainController.enterEmailMain: u@v.w", Screen);

        // The trial toggle disables the name and email inputs, and the lock zone disables the
        // request button. Turning both off restores them but keeps the lock code input disabled.
        Do("MainController.iWantTrial = on", "MainController.toggleTrialManager", "MainController.lockZone = on", "MainController.toggleManagerLock");
        Assert.Contains("MainController.nameOrOrganization not usable\nMainController.Email not usable", Screen);
        Assert.Contains("MainController.sendRequestLock not usable", Screen);
        Do("MainController.iWantTrial = off", "MainController.toggleTrialManager", "MainController.lockZone = off", "MainController.toggleManagerLock");
        Assert.Contains("MainController.nameOrOrganization usable\nMainController.Email usable", Screen);
        Assert.Contains("MainController.sendRequestLock usable\nMainController.enterCodeLock not usable", Screen);

        Do("MainController.registrarCodigo");
        Assert.Equal(MainController.IDPC.ToString(), Saved("key"));
    }
}
