using Shared.Modelos;

namespace FileManager.Modelos.Catalogos;

/// <summary>
/// A document type of the catalogue; its valid formats say which file extensions it takes.
/// </summary>
public class Documento
{
    public long Id { get; set; }
    public string Nombre { get; set; } = string.Empty;
    public bool EsRequerido { get; set; }
    public List<DocumentoFormatoValidos> DocumentoFormatosValidos { get; set; } = new();
    public Trail? Trail { get; set; }
}
