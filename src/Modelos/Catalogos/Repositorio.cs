using Shared.Modelos;

namespace FileManager.Modelos.Catalogos;

/// <summary>
/// A storage location for files.
/// </summary>
public class Repositorio
{
    public long Id { get; set; }
    public Trail? Trail { get; set; }
}
