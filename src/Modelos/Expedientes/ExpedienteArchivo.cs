using Shared.Modelos;

namespace FileManager.Modelos.Expedientes;

/// <summary>
/// Links a stored file to one document of a case file.
/// </summary>
public class ExpedienteArchivo
{
    public long Id { get; set; }
    public long ArchivoId { get; set; }
    public long ExpedienteDocumentoId { get; set; }
    public Archivo Archivo { get; set; } = default!;
    public Trail? Trail { get; set; }
}
