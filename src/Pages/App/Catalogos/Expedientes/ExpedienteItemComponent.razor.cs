/*
 * Runs a dialog that uploads files for one expediente document. OnParametersSet builds both API
 * services around one TokenService carrying sToken, and derives sFormatos from the document's
 * valid formats. OnInputFileChanged keeps the chosen files in filesUpload and copies the names
 * that pass EsFormatoPermitido into fileNames, so Upload needs a selection first. Upload reads
 * each file named in fileNames into memory and saves it as an Archivo. It then saves an
 * ExpedienteArchivo pointing at that Archivo, and closes the dialog with Ok(true) once all files
 * are saved; any exception appears in a snackbar instead.
 */
using FileManager.Componentes.Services.Autenticacion;
using FileManager.Componentes.Services.FileManager;
using FileManager.Modelos.Expedientes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.IO;
using System.Threading.Tasks;
using static MudBlazor.Icons;

namespace FileManager.Componentes.Pages.App.Catalogos.Expedientes
{
    public partial class ExpedienteItemComponent
    {
        /// <summary>
        /// Created in OnParametersSet rather than injected, so it is rebuilt each time parameters
        /// are set.
        /// </summary>
        private IExpedientesArchivosService ExpedientesArchivosService { get; set; } = default!;

        private IArchivoService ArchivoService { get; set; } = default!;

        [Inject]
        private ISnackbar Snackbar { get; set; } = default!;

        /// <summary>
        /// Supplied by the enclosing dialog; Upload closes it with Ok(true) once every file is
        /// saved.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; } = default!;

        /// <summary>
        /// Copied into the ExpedienteArchivo that Upload saves for each file.
        /// </summary>
        [Parameter]
        public long expedienteDocumentoId { get; set; } = default!;

        [Parameter]
        public string sToken { get; set; } = default!;

        [Parameter]
        public Modelos.Catalogos.Documento oDoc { get; set; } = default!;

        /// <summary>
        /// Comma-separated extensions; while it is empty, EsFormatoPermitido rejects every name
        /// because the split yields no entries.
        /// </summary>
        private string sFormatos = "";

        /// <summary>
        /// Null until the first selection; Upload iterates it and skips names that are not in
        /// fileNames.
        /// </summary>
        private IReadOnlyList<IBrowserFile>? filesUpload;
        private string DragClass = DefaultDragClass;
        private List<string> fileNames = new List<string>();
        /// <summary>
        /// 15728640 = 15 × 1024 × 1024 bytes, the largest file OpenReadStream accepts in Upload; a
        /// larger file throws there.
        /// </summary>
        private long maxFileSize = 15728640;
        private static string DefaultDragClass = "relative rounded-lg border-2 border-dashed pa-4 mt-4 mud-width-full mud-height-full z-10";

        protected override void OnParametersSet()
        {
            ITokenService tokenService = new TokenService();

            ExpedientesArchivosService = new ExpedientesArchivosService(tokenService, Componentes.Models.EnumAPI.FileManager);
            // The token is set on the same instance passed to both services.
            tokenService.SetToken(sToken);

            ArchivoService = new ArchivoService(tokenService, Componentes.Models.EnumAPI.FileManager);
            // Joins the MimeType values of the document's valid formats, which hold extensions such
            // as ".pdf", with commas. The string feeds both the input's Accept filter and
            // EsFormatoPermitido.
            sFormatos = string.Join(',', oDoc.DocumentoFormatosValidos.Select(x => x.DocumentoFormato.MimeType));

        }
        /// <summary>
        /// A new selection takes the place of the one before it: names that pass the format check
        /// are added to the emptied fileNames, and rejected ones get an error snackbar. Only names
        /// in fileNames are uploaded later.
        /// </summary>
        private void OnInputFileChanged(InputFileChangeEventArgs e)
        {
            ClearDragClass();
            fileNames.Clear();
            // Choosing more than 10 files makes this call throw.
            filesUpload = e.GetMultipleFiles(10);
            foreach (var file in filesUpload)
            {
                if (EsFormatoPermitido(file.Name))
                {
                    fileNames.Add(file.Name);
                }
                else
                {
                    Snackbar.Add($"El archivo {file.Name} no tiene un formato permitido para este tipo de documento", Severity.Error, config =>
                    {
                        config.ShowCloseIcon = true;
                    });
                }
            }
            
        }

        private bool EsFormatoPermitido(string nombreArchivo)
        {
            // Path.GetExtension keeps the dot and the case, so "Informe.PDF" gives ".PDF", which
            // still matches ".pdf" below; "LEEME" gives "" and is rejected.
            string extension = Path.GetExtension(nombreArchivo);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            // Entries are trimmed, so a list of ".pdf, .docx" matches both extensions.
            return sFormatos
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Any(formato => string.Equals(formato, extension, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Empties the chip list, which disables both buttons. filesUpload is left as is.
        /// </summary>
        private async Task Clear()
        {
            fileNames.Clear();
            ClearDragClass();
            await Task.Delay(100);
        }

        private async void Upload()
        {
            try
            {
                // One ExpedienteArchivo is reused for all files; only its ArchivoId changes
                // between saves.
                ExpedienteArchivo oExpArchivo = new Modelos.Expedientes.ExpedienteArchivo();
                oExpArchivo.ExpedienteDocumentoId = expedienteDocumentoId;
                const int FileChunkSize = 1024 * 10; // We choose a chunk size of 10kb, this is for tuning
                byte[] buffer = new byte[FileChunkSize];

                foreach (var file in filesUpload!)
                {
                    if (!fileNames.Contains(file.Name))
                    {
                        continue;
                    }

                    int numBytesRead = 0;
                    int totalRead = 0;
                    // buf holds the whole file, and each chunk is copied in at offset totalRead; a
                    // 25000-byte file read as 10240, 10240 and 4520 bytes lands at offsets 0,
                    // 10240 and 20480.
                    var buf = new byte[file.Size];
                    using Stream readStream = file.OpenReadStream(maxFileSize);

                    while ((numBytesRead = await readStream.ReadAsync(buffer)) != 0)
                    {
                        Array.Copy(buffer, 0, buf, totalRead, numBytesRead);
                        totalRead += numBytesRead;
                    }


                    Archivo oArchivo = new Archivo()
                    {
                        Extension = Path.GetExtension(file.Name),
                        BovedaId = 1,
                        NombreReal = file.Name,
                        Tamanio = file.Size,
                        MimeType = file.ContentType,
                        Contenido = buf
                    };
                    // The returned Archivo replaces the local one so that its Id is available for
                    // the link below.
                    oArchivo = await ArchivoService.SaveAsync(oArchivo);

                    oExpArchivo.ArchivoId = oArchivo.Id;
                    // Saved only after the Archivo, because ArchivoId comes from that response.
                    await ExpedientesArchivosService.SaveAsync(oExpArchivo);

                    
                }

                Snackbar.Add($"Archivos guardados correctamente", Severity.Success, config =>
                {
                    config.ShowCloseIcon = true;
                });

                MudDialog.Close(DialogResult.Ok(true));

            }
            catch (Exception ex)
            {
                // If a file fails, including an oversized one, its message is shown and the dialog
                // stays open, while files saved before it remain saved.
                Snackbar.Add(ex.Message, Severity.Error, config =>
                {
                    config.ShowCloseIcon = true;
                });
            }
        }

        private void SetDragClass()
        {
            // Adds the primary border class on top of the default classes.
            DragClass = $"{DefaultDragClass} mud-border-primary";
        }
        private void ClearDragClass()
        {
            DragClass = DefaultDragClass;
        }

    }
}
