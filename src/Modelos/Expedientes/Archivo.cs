using Shared.Modelos;

namespace FileManager.Modelos.Expedientes;

/// <summary>
/// A stored file: its real name, size in bytes, MIME type and content.
/// </summary>
public class Archivo
{
    public long Id { get; set; }
    public string Extension { get; set; } = string.Empty;
    public long BovedaId { get; set; }
    public string NombreReal { get; set; } = string.Empty;
    public long? Tamanio { get; set; }
    public string MimeType { get; set; } = string.Empty;
    public byte[]? Contenido { get; set; }
    public DateTime FechaCreacion { get; set; }
    public Trail? Trail { get; set; }
}
