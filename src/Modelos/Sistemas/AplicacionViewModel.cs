namespace Sistemas.Modelos.ViewModels;

/// <summary>
/// The application's data that TokenService keeps.
/// </summary>
public class AplicacionViewModel
{
}
