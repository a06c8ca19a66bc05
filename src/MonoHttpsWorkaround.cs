/*
 * On Start, replaces the process-wide ServicePointManager certificate callback with one that
 * accepts a server certificate only when the TLS check reports no SslPolicyErrors, dropping any
 * callback set before.
 */
using System.Net;
using UnityEngine;

[AddComponentMenu("TordeRel/Workarounds/MonoHttpsWorkaround")]
public class MonoHttpsWorkaround : MonoBehaviour
{
    private void Start()
    {
        ServicePointManager.ServerCertificateValidationCallback = ValidateCertificate;
    }

    private static bool ValidateCertificate(
        System.Object sender,
        System.Security.Cryptography.X509Certificates.X509Certificate certificate,
        System.Security.Cryptography.X509Certificates.X509Chain chain,
        System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }
}
