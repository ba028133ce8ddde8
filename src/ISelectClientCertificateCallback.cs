/*
 * Defines a disposable callback that accepts one X509Certificate2 and exposes whether it was
 * disposed.
 */
#nullable enable

namespace TorpedoUltimate
{
    public interface ISelectClientCertificateCallback : System.IDisposable
    {
        bool IsDisposed { get; }
        void Select(System.Security.Cryptography.X509Certificates.X509Certificate2 selectedCert);
    }
}
