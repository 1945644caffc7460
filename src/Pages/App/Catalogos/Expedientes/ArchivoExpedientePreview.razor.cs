/*
 * Holds the two component parameters, a Base64 payload and its MIME type, both defaulting to empty
 * strings instead of null.
 */
using Microsoft.AspNetCore.Components;

namespace FileManager.Componentes.Pages.App.Catalogos.Expedientes;

public partial class ArchivoExpedientePreview
{
    [Parameter] 
    public string Base64 { get; set; } = string.Empty;
    [Parameter]
    public string MimeType { get; set; } = string.Empty;
}
