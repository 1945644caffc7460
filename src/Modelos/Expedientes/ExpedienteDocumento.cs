using Shared.Modelos;

namespace FileManager.Modelos.Expedientes;

/// <summary>
/// One document type of a case file, with the files linked to it.
/// </summary>
public class ExpedienteDocumento
{
    public long Id { get; set; }
    public long DocumentoId { get; set; }
    public long ExpedienteId { get; set; }
    public List<ExpedienteArchivo>? Archivos { get; set; }
    public Trail? Trail { get; set; }
}
