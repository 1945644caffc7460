namespace Shared.Modelos;

/// <summary>
/// Builds the audit trail that the service clients send with each save.
/// </summary>
public static class TrackingHelper
{
    /// <summary>
    /// The trail a client starts from.
    /// </summary>
    public static Trail GetTrail(Trail? trail)
    {
        return trail ?? new Trail();
    }

    /// <summary>
    /// A new entry for the item's save: the movement text and the time of the save.
    /// </summary>
    public static Trail UpdateTrail(Trail trail, Trail? itemTrail, string movimiento)
    {
        return new Trail { Movimiento = movimiento, Fecha = DateTime.Now };
    }
}
