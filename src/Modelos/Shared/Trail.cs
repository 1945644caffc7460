namespace Shared.Modelos;

/// <summary>
/// The audit entry sent with each save: what was done and when.
/// </summary>
public class Trail
{
    public string Movimiento { get; set; } = string.Empty;
    public DateTime Fecha { get; set; }
}
