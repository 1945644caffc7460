using Shared.Modelos;

namespace FileManager.Modelos.Expedientes;

/// <summary>
/// A case file for one reference and one configuration, with one ExpedienteDocumento per document
/// type.
/// </summary>
public class Expediente
{
    public long Id { get; set; }
    public long ReferenciaId { get; set; }
    public long ConfiguracionId { get; set; }
    public List<ExpedienteDocumento> ExpedienteDocumentos { get; set; } = new();
    public Trail? Trail { get; set; }
}
