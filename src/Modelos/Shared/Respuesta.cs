namespace Shared.Modelos;

/// <summary>
/// The envelope of every API answer: Status, the untyped Data and the server's Message.
/// </summary>
public class Respuesta
{
    public int Status { get; set; }
    public object? Data { get; set; }
    public string? Message { get; set; }
}
