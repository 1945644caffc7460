using Shared.Modelos;

namespace FileManager.Modelos.Catalogos;

/// <summary>
/// One document type of a configuration.
/// </summary>
public class ConfiguracionDocumento
{
    public long Id { get; set; }
    public long ConfiguracionId { get; set; }
    public long DocumentoId { get; set; }
    public Trail? Trail { get; set; }
}
