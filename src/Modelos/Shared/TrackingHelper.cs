namespace Shared.Modelos;

/// <summary>
/// Builds the audit trail that the service clients send with each save.
/// </summary>
public static class TrackingHelper
{
    /// <summary>
    /// The trail a client starts from, stamped with the time it was made.
    /// </summary>
    public static Trail GetTrail(Trail? trail)
    {
        trail ??= new Trail();
        trail.Fecha = DateTime.Now;
        return trail;
    }

    /// <summary>
    /// A new entry for the item's save: the movement text and the time of the save.
    /// </summary>
    public static Trail UpdateTrail(Trail trail, Trail? itemTrail, string movimiento)
    {
        return new Trail { Movimiento = movimiento, Fecha = DateTime.Now };
    }
}
