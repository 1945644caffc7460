using Shared.Modelos;

namespace FileManager.Modelos.Catalogos;

/// <summary>
/// A configuration: the set of document types that a case file made for it holds.
/// </summary>
public class Configuracion
{
    public long Id { get; set; }
    public Trail? Trail { get; set; }
}
