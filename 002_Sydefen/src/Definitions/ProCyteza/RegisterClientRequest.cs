namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// Body of POST /api/v1/clients, a client's registration; the user and password come in the
    /// request's basic authorization, nothing of the body is read.
    /// </summary>
    public class RegisterClientRequest
    {
    }
}
