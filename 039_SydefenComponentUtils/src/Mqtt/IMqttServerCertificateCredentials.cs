/*
 * Exposes a read-only password for the MQTT server certificate.
 */
namespace Sydefen.ComponentUtils.Mqtt
{
    internal interface IMqttServerCertificateCredentials
    {
        string Password { get; }
    }
}
