/*
 * Checks that the program's mails reach a local SMTP server and that blank forms send nothing.
 * MailServer is built once for all MailTests through xUnit's class fixture. It starts the server
 * process in a temporary folder, points the program at it through environment variables and reads
 * back the .eml files the server writes there. Tests fill a form by commands and then check the
 * subject and body of the newest file, or compare file counts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

// The vendor's mail server stand-in, started once for these tests in a folder of its own; the program
// is pointed at it by SOFTSUITE_SMTP_HOST and trusts its certificate and no other.
public class MailServer : IDisposable
{
    public readonly string folder = Directory.CreateTempSubdirectory("smtp").FullName;
    private readonly Process server;

    public MailServer()
    {
        // ReadLine blocks until the server prints, so this line both waits for start-up and checks
        // the listening address before any test runs.
        server = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SmtpServer.dll")) { WorkingDirectory = folder, RedirectStandardOutput = true });
        Assert.Equal("Listening on 127.0.0.1:587", server.StandardOutput.ReadLine());
        Environment.SetEnvironmentVariable("SOFTSUITE_SMTP_HOST", "localhost");
        // Overwrite 1 replaces any earlier value. Both settings point at the server's folder,
        // where its certificate file lies.
        setenv("SSL_CERT_FILE", Path.Combine(folder, "smtp-cert.pem"), 1);
        setenv("SSL_CERT_DIR", folder, 1);
    }

    // OpenSSL reads the certificate settings from the process's own environment.
    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);

    public int Count()
    {
        return Directory.GetFiles(folder, "*.eml").Length;
    }

    // The newest message kept, its quoted-printable body decoded.
    public string Last()
    {
        // The newest file is taken to be named by the message count; the third message, for
        // example, is 3.eml. Only soft line breaks and encoded CRLF are undone, and other escapes
        // stay as written.
        return File.ReadAllText(Path.Combine(folder, Count() + ".eml")).Replace("=\r\n", "").Replace("=0D=0A", "\r\n");
    }

    public void Dispose()
    {
        // WaitForExit makes sure the process has ended before the host variable is cleared.
        server.Kill();
        server.WaitForExit();
        Environment.SetEnvironmentVariable("SOFTSUITE_SMTP_HOST", null);
    }
}

public class MailTests : SceneTest, IClassFixture<MailServer>
{
    private readonly MailServer mail;

    /// <summary>
    /// xUnit passes the one shared MailServer here, so counts and files carry over between these
    /// tests.
    /// </summary>
    public MailTests(MailServer mail)
    {
        this.mail = mail;
    }

    [Fact]
    public void ActivationRequestsReachTheVendor()
    {
        Start();
        Do("MainController.nameOrOrganization = Lab One", "MainController.Email = a@b.c", "MainController.ordenEnviarCorreo");
        Assert.Contains("Subject: SoftSuite Activation request for [Lab One]", mail.Last());
        Assert.Contains("\r\nPlease Send the activation code to -> a@b.c\r\n", mail.Last());
        Do("MainController.enterNameOrOrganizationMain = Uni", "MainController.enterEmailMain = u@v.w", "MainController.enviarRequisitoDesdeMain");
        Assert.Contains("Subject: SoftSuite Activation request for [Uni]", mail.Last());
        Assert.Contains("\r\nPlease Send the activation code to -> u@v.w\r\n", mail.Last());
        Assert.Contains("Messenger.message: Your request has been sent.", Screen);
    }

    [Fact]
    public void SupportMessageReachesTheVendor()
    {
        // The saved IDPCE value appears in the support mail body as id[[1000]].
        Save("IDPCE", "1000");
        Start();
        // As the subject and body show, correoSoporte carries the message text and
        // cuerpoMensajeSoporte the sender's name.
        Do("MainController.correoSoporte = Please help with the box", "MainController.cuerpoMensajeSoporte = Ana", "MainController.enviarUnCorreo");
        Assert.Contains("Subject: SoftSuite Feedback by [Ana]", mail.Last());
        Assert.Contains("This Email has been sent by id[[1000]]\r\n\r\nPlease help with the box", mail.Last());
        Assert.Contains("Messenger.message: Your request has been sent.", Screen);
    }

    [Fact]
    public void BlankFieldsAreNotSent()
    {
        // The count is taken before anything is sent, so any mail from the refused forms would
        // change it.
        int before = mail.Count();
        Start();
        Do("MainController.enviarUnCorreo");
        Assert.Contains("Messenger.message: Blank spaces are not allowed", Screen);
        // Closing first shows that the second refusal opens the notice again rather than leaving
        // the first one up.
        Do("Messenger.closeNotify", "MainController.enviarRequisitoDesdeMain");
        Assert.EndsWith("Messenger.notify hidden\nMessenger.notify shown\n", Screen);
        Assert.Equal(before, mail.Count());
    }
}
