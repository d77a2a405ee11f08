// Stand-in for the vendor's mail server, the host that MainController sends its mails to on port 587.
// A small SMTP server on 127.0.0.1:587: STARTTLS with a self-signed certificate for localhost that it
// makes at start and writes as smtp-cert.pem, AUTH LOGIN and PLAIN (any login is taken), and every
// message it receives kept as <n>.eml in its working folder and printed.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace SmtpServer
{
    public static class Program
    {
        private static int received;

        public static void Main()
        {
            X509Certificate2 certificate = MakeCertificate();
            File.WriteAllText("smtp-cert.pem", certificate.ExportCertificatePem());
            TcpListener listener = new TcpListener(IPAddress.Loopback, 587);
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:587");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, certificate)) { IsBackground = true }.Start();
            }
        }

        private static X509Certificate2 MakeCertificate()
        {
            using (RSA key = RSA.Create(2048))
            {
                CertificateRequest request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
                names.AddDnsName("localhost");
                request.CertificateExtensions.Add(names.Build());
                using (X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1)))
                {
                    return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
                }
            }
        }

        private static void Serve(TcpClient client, X509Certificate2 certificate)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                Action<string> reply = text => { byte[] bytes = Encoding.ASCII.GetBytes(text + "\r\n"); stream.Write(bytes, 0, bytes.Length); };
                bool secure = false;
                reply("220 localhost ESMTP");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] words = line.Split(' ');
                    string verb = words[0].ToUpperInvariant();
                    if (verb == "EHLO" || verb == "HELO")
                    {
                        reply(secure ? "250-localhost\r\n250 AUTH LOGIN PLAIN" : "250-localhost\r\n250 STARTTLS");
                    }
                    else if (verb == "STARTTLS")
                    {
                        reply("220 Ready to start TLS");
                        SslStream tls = new SslStream(stream);
                        tls.AuthenticateAsServer(certificate);
                        stream = tls;
                        reader = new StreamReader(tls, Encoding.ASCII);
                        secure = true;
                    }
                    else if (verb == "AUTH")
                    {
                        bool login = words[1].ToUpperInvariant() == "LOGIN";
                        if (words.Length < 3)
                        {
                            reply(login ? "334 VXNlcm5hbWU6" : "334 ");
                            reader.ReadLine();
                        }
                        if (login)
                        {
                            reply("334 UGFzc3dvcmQ6");
                            reader.ReadLine();
                        }
                        reply("235 Authentication succeeded");
                    }
                    else if (verb == "DATA")
                    {
                        reply("354 End data with <CR><LF>.<CR><LF>");
                        StringBuilder message = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            message.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                        }
                        string name = Interlocked.Increment(ref received) + ".eml";
                        File.WriteAllText(name, message.ToString());
                        Console.WriteLine("---- " + name + "\n" + message);
                        reply("250 Kept as " + name);
                    }
                    else if (verb == "QUIT")
                    {
                        reply("221 Bye");
                        break;
                    }
                    else
                    {
                        // Every other command, MAIL and RCPT included, is answered 250 with no
                        // check on order. A standard SMTP server answers an unknown command with
                        // 500 and refuses DATA before a recipient is given.
                        reply("250 OK");
                    }
                }
            }
        }
    }
}
