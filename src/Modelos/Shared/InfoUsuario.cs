namespace Shared.Modelos;

/// <summary>
/// The signed-in user's data that TokenService keeps.
/// </summary>
public class InfoUsuario
{
}
