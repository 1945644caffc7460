namespace FileManager.Componentes.Shared.ComponentService;

/// <summary>
/// The loading spinner's service; ExpedienteComponent only names it.
/// </summary>
public class SpinnerService
{
}
