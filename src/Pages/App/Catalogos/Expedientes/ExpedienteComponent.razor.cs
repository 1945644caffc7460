/*
 * Shows one case file for a reference and configuration pair as tabs, one per document type, each
 * with an upload button and a table of its files. When parameters arrive, it copies the ids into
 * the case file and stores the token. It then builds the API clients and loads the document
 * catalogue. Next it looks up the stored case file; if there is none, it saves a new one and links
 * each document type the configuration lists. The render reads elementExpediente and
 * documentosFiltro, which the load methods replace. Upload, delete and preview open MudBlazor
 * dialogs, and a confirmed upload or a delete reloads the case file so tabs and tables refresh.
 */
using FileManager.Componentes.Models;
using FileManager.Componentes.Services.FileManager;
using FileManager.Modelos.Catalogos;
using FileManager.Modelos.Expedientes;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Severity = MudBlazor.Severity;

namespace FileManager.Componentes.Pages.App.Catalogos.Expedientes
{
    /// <summary>
    /// Has no markup: all output comes from BuildRenderTree, which reads the fields below that the
    /// load methods fill and replace.
    /// </summary>
    public class ExpedienteComponent : ComponentBase
    {
        /// <summary>
        /// Holds the rules from the nested validator class below, which require non-zero
        /// ReferenciaId and ConfiguracionId.
        /// </summary>
        private ExpedienteFluentValidator? expedienteValidator = new ExpedienteFluentValidator();
        string search = string.Empty;
        string tituloDrawer = string.Empty;
        bool open;
        bool isBitacora;
        private MudForm form;
        private bool formIsValid;
        private List<global::Shared.Modelos.Trail> lstTrail;

        /// <summary>
        /// SVG path markup used as the Icon of MudIconButton, which MudBlazor draws inside its own
        /// svg element.
        /// </summary>
        private const string IconoCargar = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M14 2H6c-1.1 0-1.99.9-1.99 2L4 20c0 1.1.89 2 1.99 2H18c1.1 0 2-.9 2-2V8l-6-6zm4 18H6V4h7v5h5v11zM8 15.01l1.41 1.41L11 14.84V19h2v-4.16l1.59 1.59L16 15.01 12.01 11z\"/>";
        private const string IconoPrevisualizar = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 4.5C7 4.5 2.73 7.61 1 12c1.73 4.39 6 7.5 11 7.5s9.27-3.11 11-7.5c-1.73-4.39-6-7.5-11-7.5zM12 17c-2.76 0-5-2.24-5-5s2.24-5 5-5 5 2.24 5 5-2.24 5-5 5zm0-8c-1.66 0-3 1.34-3 3s1.34 3 3 3 3-1.34 3-3-1.34-3-3-3z\"/>";
        private const string IconoDescargar = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 9h-4V3H9v6H5l7 7 7-7zM5 18v2h14v-2H5z\"/>";
        private const string IconoEliminar = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zm2.46-7.12l1.41-1.41L12 12.59l2.12-2.12 1.41 1.41L13.41 14l2.12 2.12-1.41 1.41L12 15.41l-2.12 2.12-1.41-1.41L10.59 14l-2.13-2.12zM15.5 4l-1-1h-5l-1 1H5v2h14V4z\"/>";

        #region Variables
        /// <summary>
        /// Full document catalogue filled by GetAllItems; every tab is built by matching ids
        /// against this list, so it must be loaded first.
        /// </summary>
        public List<Documento> documentos = new();
        /// <summary>
        /// The document types shown as tabs; BuildRenderTree draws nothing while this is empty.
        /// </summary>
        public List<Documento> documentosFiltro = new();
        public List<ConfiguracionDocumento> configuracionDocumentos = new();
        /// <summary>
        /// Created here, given its token in OnParametersSet and handed to every service built in
        /// initServices.
        /// </summary>
        public Services.Autenticacion.ITokenService tokenServiceI = new Services.Autenticacion.TokenService();
        public List<Expediente> expedientes = new();
        /// <summary>
        /// The case file on screen; BuscarExpediente replaces it with the stored one, whose
        /// ExpedienteDocumentos carry the file lists the tables show.
        /// </summary>
        public Expediente elementExpediente = new Expediente();
        public Configuracion elementConfiguracion = new();
        public List<Configuracion> configuraciones = new();
        public List<ExpedienteArchivo> expedienteArchivos = new();
        #endregion

        #region Services
        /// <summary>
        /// Not injected: initServices builds each of these with the current token every time
        /// parameters are set.
        /// </summary>
        private IConfiguracionesService ConfiguracionesService { get; set; }
        private IConfiguracionDocumentosService ConfiguracionDocumentosService { get; set; }
        private IExpedientesDocumentosService ExpedientesDocumentosService { get; set; }
        private IDocumentosServices DocumentosServices { get; set; }
        private IExpedientesService ExpedientesService { get; set; }
        private IExpedientesArchivosService ExpedientesArchivosService { get; set; }
        private IArchivoService ArchivosService { get; set; }
        [Inject]
        private ISnackbar? Snackbar { get; set; }
        [Inject]
        private IDialogService DialogService { get; set; }
        [Inject]
        private IJSRuntime JS { get; set; }
        #endregion

        #region EventCallback
        /// <summary>
        /// A zero value is treated as "not supplied": OnParametersSet then leaves the case file's
        /// current ReferenciaId or ConfiguracionId as it was.
        /// </summary>
        [Parameter]
        public long paramReferenciaId { get; set; }
        [Parameter]
        public long paramConfiguracionId { get; set; }

        #endregion

        #region Spinner
        public Shared.ComponentService.SpinnerService spinnerServiceI { get; set; }
        /// <summary>
        /// Set into the token service before the services are built, and also forwarded to the
        /// upload dialog.
        /// </summary>
        [Parameter] public string? sToken { get; set; }
        private bool _IsLoading { get; set; }
        #endregion

        #region EventsLoad
        /// <summary>
        /// Runs on first render and on every later parameter change. Each run resets the case
        /// file's links, sets the token, rebuilds the services and reloads everything.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (paramReferenciaId != 0)
            {
                elementExpediente.ReferenciaId = paramReferenciaId;
            }
            if (paramConfiguracionId != 0)
            {
                elementExpediente.ConfiguracionId = paramConfiguracionId;
            }
            // Clears links from an earlier load so nothing stale is drawn before BuscarExpediente
            // supplies the stored links.
            elementExpediente.ExpedienteDocumentos = new List<ExpedienteDocumento>();
            // Must come before initServices, because each service is constructed with this token
            // service.
            tokenServiceI.SetToken(sToken);
            initServices();
        }

        /// <summary>
        /// Declared async void, so OnParametersSet returns before the loads finish; the first
        /// render uses whatever the lists hold, and the StateHasChanged calls in the load methods
        /// re-render once data arrives.
        /// </summary>
        private async void initServices()
        {
            ConfiguracionesService = new ConfiguracionesService(tokenServiceI, EnumAPI.FileManager);
            ConfiguracionDocumentosService = new ConfiguracionDocumentosService(tokenServiceI, EnumAPI.FileManager);
            ExpedientesDocumentosService = new ExpedientesDocumentosService(tokenServiceI, EnumAPI.FileManager);
            DocumentosServices = new DocumentosServices(tokenServiceI, EnumAPI.FileManager);
            ExpedientesService = new ExpedientesService(tokenServiceI, EnumAPI.FileManager);
            ExpedientesArchivosService = new ExpedientesArchivosService(tokenServiceI, EnumAPI.FileManager);
            ArchivosService = new ArchivoService(tokenServiceI, EnumAPI.FileManager);
            // The catalogue is loaded before the case file because BuscarExpediente and
            // GetDocumentosByConfiguracion match document ids against documentos.
            await GetAllItems();
            await BuscarExpediente();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the catalogue. On failure, documentos keeps its earlier content (empty on first
        /// load), so no tab can be matched and an error message is shown instead.
        /// </summary>
        private async Task GetAllItems()
        {
            try
            {
                documentos = await DocumentosServices.GetDocumentos();
            }
            catch (Exception ex)
            {
                var innerException = "";
                if (ex.InnerException != null)
                {
                    innerException = ex.InnerException.ToString();
                }

                // The message is the exception text, then "- INNER - ", then the inner exception's
                // full ToString, which includes its stack trace; the snackbar can be closed by
                // hand.
                Snackbar.Add($"{ex.Message}" + "- INNER - " + $"{innerException}", Severity.Error, config => { config.ShowCloseIcon = true; });
            }
            StateHasChanged();
        }
        /// <summary>
        /// Rebuilds documentosFiltro from the document types configured for the given configuration
        /// id. A null or empty answer leaves it empty, so no tabs show. A DocumentoId listed twice
        /// gives that type twice.
        /// </summary>
        public async Task GetDocumentosByConfiguracion(long id)
        {
            configuracionDocumentos = await ConfiguracionDocumentosService.GetListByConfiguracionId(id);
            documentosFiltro = new List<Documento>();
            if (configuracionDocumentos != null && configuracionDocumentos.Count > 0)
                configuracionDocumentos.ForEach(x =>
                {
                    // Each configured type is looked up in the catalogue loaded by GetAllItems, so
                    // that catalogue must be filled before this runs; a DocumentoId with no match
                    // adds nothing.
                    documentosFiltro.AddRange(documentos.Where(y => (y.Id == x.DocumentoId)));
                });
            StateHasChanged();
        }
        /// <summary>
        /// Saves the case file, then saves one ExpedienteDocumento link per configured document
        /// type carrying the saved case file's Id. Each returned link is appended to
        /// elementExpediente.ExpedienteDocumentos, where BuscarExpedienteDocumento looks for the
        /// upload button and the file table.
        /// </summary>
        public async void CreaExpediente()
        {
            try
            {
                ExpedienteDocumento oExpedienteDocumento = new ExpedienteDocumento();
                // Guarantees a list for the Add calls in the loop below.
                if (elementExpediente.ExpedienteDocumentos == null) { elementExpediente.ExpedienteDocumentos = new List<ExpedienteDocumento>(); }
                var oExpedienteResult = await ExpedientesService.SaveAsync(elementExpediente);
                oExpedienteResult.ExpedienteDocumentos = new List<ExpedienteDocumento>();
                // Besides giving the types to link, this also sets documentosFiltro, which becomes
                // the tabs of the new case file.
                await GetDocumentosByConfiguracion(elementExpediente.ConfiguracionId);
                foreach (var oDoc in documentosFiltro)
                {
                    oExpedienteDocumento.DocumentoId = oDoc.Id;
                    oExpedienteDocumento.ExpedienteId = oExpedienteResult.Id;
                    var respExpedienteDocumento = await ExpedientesDocumentosService.SaveAsync(oExpedienteDocumento);
                    elementExpediente.ExpedienteDocumentos.Add(respExpedienteDocumento);
                }

            }
            catch (Exception ex)
            {
                // On an error partway through the loop, links saved before it stay saved and stay
                // in the list.
                Snackbar.Add($"{ex.Message}", Severity.Error, config => { config.ShowCloseIcon = true; });
            }

            StateHasChanged();
        }

        /// <summary>
        /// Loads the stored case file for the current reference and configuration, or creates one
        /// when none is stored. Runs at load time, after a confirmed upload and after a delete.
        /// </summary>
        public async Task BuscarExpediente()
        {
            try
            {
                var respExpediente = await ExpedientesService.GetExpedienteByRefConfig(elementExpediente.ReferenciaId, elementExpediente.ConfiguracionId);
                // An Id of 0 or less means nothing is stored for this reference and configuration
                // pair.
                if (respExpediente.Id > 0)
                {
                    // Taking the server's object means the links, and the Archivos lists under
                    // them, are what the render reads.
                    elementExpediente = respExpediente;
                    documentosFiltro = new List<Documento>();
                    // Tabs come from the document types already linked to the stored case file,
                    // not from the configuration, so each tab has an ExpedienteDocumento that the
                    // upload button and the file table can find; a type missing from the
                    // catalogue gets no tab.
                    foreach (var oDoc in elementExpediente.ExpedienteDocumentos)
                    {
                        documentosFiltro.AddRange(documentos.Where(y => (y.Id == oDoc.DocumentoId)));
                    }
                }
                else
                {
                    // Not awaited, so the StateHasChanged below runs first; CreaExpediente calls
                    // StateHasChanged itself when its saves finish, which brings in the new tabs.
                    CreaExpediente();
                }


            }
            catch (Exception ex)
            {
                Snackbar.Add($"{ex.Message}", Severity.Error, config => { config.ShowCloseIcon = true; });
            }

            StateHasChanged();
        }
        /// <summary>
        /// Gets the stored content by ArchivoId and hands it to the JavaScript function saveAsFile
        /// with the real file name and MIME type. That function must exist on the page for
        /// InvokeVoidAsync to succeed.
        /// </summary>
        public async void DownloadFile(ExpedienteArchivo oFile)
        {
            try
            {
                var resp = await ArchivosService.GetContenidoArchivoById(oFile.ArchivoId);
                await JS.InvokeVoidAsync("saveAsFile", oFile.Archivo.NombreReal, resp, oFile.Archivo.MimeType);
            }
            catch (Exception ex)
            {
                Snackbar.Add($"{ex.Message}", Severity.Error, config => { config.ShowCloseIcon = true; });
            }
        }
        /// <summary>
        /// Asks for confirmation through AppDialog. If the dialog is cancelled nothing happens;
        /// otherwise the link and then the stored file are deleted and the case file is reloaded.
        /// </summary>
        public async void DeleteAsync(ExpedienteArchivo oFile)
        {
            var parameters = new DialogParameters();
            // These keys must match parameter property names of AppDialog, since DialogParameters
            // are bound to the dialog's parameters by name.
            parameters.Add("ContentText", "¿Desea eliminar el registro?");
            parameters.Add("ButtonText", "Eliminar");
            parameters.Add("Color", Color.Error);

            var options = new DialogOptions()
            {
                CloseButton = true,
                MaxWidth = MaxWidth.ExtraSmall,
                FullWidth = true
            };

            var result = DialogService.Show<Shared.Views.AppDialog>("Confirmación", parameters, options);
            var dialogResult = await result.Result;
            if (!dialogResult.Canceled)
            {
                try
                {
                    // The link is removed before the stored file, and the stored file only when
                    // the link delete returns its Id, as does the success message.
                    var respExpedienteArchivo = await ExpedientesArchivosService.DeleteAsync(oFile.Id);
                    // An Id above zero in the answer counts as a successful link delete.
                    if (respExpedienteArchivo.Id > 0)
                    {
                        await ArchivosService.DeleteAsync(oFile.ArchivoId);
                        Snackbar.Add($"Registro eliminado correctamente", Severity.Success, config =>
                        {
                            config.ShowCloseIcon = true;
                            config.SuccessIcon = @Icons.Material.Filled.CheckCircle;
                        }
                        );
                        // Reloads so the deleted row disappears from its table.
                        BuscarExpediente();
                    }
                    else
                    {
                        Snackbar.Add($"Ocurrió un error al guardar el registro", Severity.Error, config => { config.ShowCloseIcon = true; });
                    }


                }
                catch (Exception ex)
                {
                    Snackbar.Add($"{ex.Message}", Severity.Error, config => { config.ShowCloseIcon = true; });
                }

            }
        }
        #endregion

        #region Spinner
        /// <summary>
        /// Opens ExpedienteItemComponent for one link; only a non-cancelled close reloads the case
        /// file and so shows the new files.
        /// </summary>
        private async void CargarDocumentos(long expedienteDocumentoId, Documento oDoc)
        {
            var options = new DialogOptions()
            {
                CloseButton = true,
                MaxWidth = MaxWidth.Small,
                FullWidth = true,
            };
            var parameters = new DialogParameters();
            // Key names must match the dialog component's parameter names for the values to reach
            // it.
            parameters.Add("expedienteDocumentoId", expedienteDocumentoId);
            parameters.Add("sToken", sToken);
            parameters.Add("oDoc", oDoc);

            var result = DialogService.Show<ExpedienteItemComponent>("Carga tus archivos", parameters, options);
            var dialogResult = await result.Result;
            if (!dialogResult.Canceled)
            {
                await BuscarExpediente();

            }
        }

        /// <summary>
        /// Offers a preview only when the document type's allowed formats mention jpg, jpeg, png or
        /// pdf. The allowed formats' MIME types are joined into one string and searched for
        /// substrings. For example, "image/png,application/pdf" contains "png" and gets a preview.
        /// The test looks at the type's allowed formats, not at this file's own MIME type.
        /// </summary>
        private async Task Previsualizar(ExpedienteArchivo oFile, List<DocumentoFormatoValidos> DocumentoFormatosValidos)
        {
            var Base64 = "";
            string mimeTypeArchivoPreview = "";
            // An empty format list joins to "", which contains none of the substrings and goes to
            // the "not available" message.
            var FormatosString = string.Join(',', DocumentoFormatosValidos.Select(x => x.DocumentoFormato).Select(x => x.MimeType));
            if (FormatosString.Contains("jpg") || FormatosString.Contains("jpeg") || FormatosString.Contains("png") || FormatosString.Contains("pdf"))
            {
                mimeTypeArchivoPreview = oFile.Archivo.MimeType;
                Base64 = await ArchivosService.GetContenidoArchivoById(oFile.ArchivoId);
                // Builds a data URL such as "data:application/pdf;base64,..." from the file's own
                // MIME type and the content the service returned.
                Base64 = $"data:{mimeTypeArchivoPreview};base64,{Base64}";
                var options = new DialogOptions()
                {
                    CloseButton = true,
                    MaxWidth = MaxWidth.Medium,
                    FullWidth = true,
                    BackdropClick = false,
                    CloseOnEscapeKey = true
                };

                var parameters = new DialogParameters();
                parameters.Add("Base64", Base64);
                parameters.Add("MimeType", mimeTypeArchivoPreview);

                var result = DialogService.Show<ArchivoExpedientePreview>("Archivo Preview", parameters, options);
                // Awaiting keeps this method running until the preview dialog closes; the result
                // itself is not read.
                var dialogResult = await result.Result;

            }
            else
            {
                Snackbar.Add("Vista Previa no disponible", Severity.Error, config => { config.ShowCloseIcon = true; });
            }
        }
        #endregion

        #region Render
        /// <summary>
        /// Draws a left-side tab strip with one panel per entry of documentosFiltro, or nothing at
        /// all while that list is empty. The sequence numbers are fixed per position so Blazor's
        /// diff can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (documentosFiltro.Count > 0)
            {
                builder.OpenComponent<MudTabs>(0);
                builder.AddAttribute(1, "Outlined", true);
                builder.AddAttribute(2, "Position", Position.Left);
                builder.AddAttribute(3, "Rounded", true);
                builder.AddAttribute(4, "Border", true);
                builder.AddAttribute(5, "ApplyEffectsToContainer", true);
                builder.AddAttribute(6, "Elevation", 4);
                builder.AddAttribute(7, "AlwaysShowScrollButtons", true);
                builder.AddAttribute(8, "MaxHeight", 500);
                builder.AddAttribute(9, "ChildContent", (RenderFragment)(tabs =>
                {
                    // Tabs are ordered by name, whatever order documentosFiltro was filled in.
                    foreach (var oDoc in documentosFiltro.OrderBy(x => x.Nombre))
                    {
                        tabs.OpenComponent<MudTabPanel>(0);
                        // Required document types show a warning dot on their tab; MudBlazor 7
                        // shows a dot whenever BadgeDot is set, so only required types set it.
                        tabs.AddAttribute(1, "BadgeData", oDoc.EsRequerido ? "!" : null);
                        tabs.AddAttribute(2, "BadgeColor", Color.Warning);
                        tabs.AddAttribute(3, "BadgeDot", oDoc.EsRequerido);
                        tabs.AddAttribute(4, "TabContent", (RenderFragment)(tab =>
                        {
                            tab.OpenComponent<MudText>(0);
                            tab.AddAttribute(1, "style", "width:160px; justify-content:start !important; text-align:start !important;");
                            tab.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, oDoc.Nombre)));
                            tab.CloseComponent();
                        }));
                        // Each panel's body is the upload row plus file table built by
                        // RenderDocumento for this type.
                        tabs.AddAttribute(5, "ChildContent", RenderDocumento(oDoc));
                        tabs.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Returns the first link whose DocumentoId matches the tab's document, or null when there
        /// is none. It needs a non-null ExpedienteDocumentos, which both callers check first.
        /// </summary>
        private ExpedienteDocumento? BuscarExpedienteDocumento(Documento oDoc)
        {
            return elementExpediente.ExpedienteDocumentos.Find(x => x.DocumentoId == oDoc.Id);
        }

        /// <summary>
        /// Lays out a container and grid with two full-width rows: the upload button, right-aligned
        /// by flex-row-reverse, and below it the file table from RenderArchivos.
        /// </summary>
        private RenderFragment RenderDocumento(Documento oDoc) => container =>
        {
            container.OpenComponent<MudContainer>(0);
            container.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudGrid>(0);
                grid.AddAttribute(1, "ChildContent", (RenderFragment)(items =>
                {
                    items.OpenComponent<MudItem>(0);
                    items.AddAttribute(1, "sm", 12);
                    items.AddAttribute(2, "Class", "d-flex flex-row-reverse");
                    items.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
                    {
                        // The button needs the link's Id to open the upload dialog, so it is drawn
                        // only for document types that have a link.
                        if (elementExpediente.ExpedienteDocumentos != null && BuscarExpedienteDocumento(oDoc) != null)
                        {
                            item.OpenComponent<MudIconButton>(0);
                            item.AddAttribute(1, "Icon", IconoCargar);
                            item.AddAttribute(2, "Color", Color.Primary);
                            // The link is looked up again when clicked, so the Id comes from the
                            // case file held at that moment.
                            item.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CargarDocumentos(BuscarExpedienteDocumento(oDoc).Id, oDoc)));
                            item.CloseComponent();
                        }
                    }));
                    items.CloseComponent();
                    // Numbering continues at 4 because both MudItem frames are built by the same
                    // builder and need distinct sequence numbers.
                    items.OpenComponent<MudItem>(4);
                    items.AddAttribute(5, "sm", 12);
                    items.AddAttribute(6, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudGrid>(0);
                        item.AddAttribute(1, "ChildContent", (RenderFragment)(archivos =>
                        {
                            archivos.OpenComponent<MudItem>(0);
                            archivos.AddAttribute(1, "xs", 12);
                            archivos.AddAttribute(2, "md", 12);
                            archivos.AddAttribute(3, "lg", 12);
                            archivos.AddAttribute(4, "ChildContent", RenderArchivos(oDoc));
                            archivos.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    items.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            container.CloseComponent();
        };

        /// <summary>
        /// Builds the paged, sortable file table for one document type. It draws nothing when there
        /// are no links, no link for this type, or no Archivos list on it.
        /// </summary>
        private RenderFragment RenderArchivos(Documento oDoc) => table =>
        {
            if (elementExpediente.ExpedienteDocumentos == null)
                return;
            var expedienteDocumento = BuscarExpedienteDocumento(oDoc);
            if (expedienteDocumento == null || expedienteDocumento.Archivos == null)
                return;

            table.OpenComponent<MudTable<ExpedienteArchivo>>(0);
            table.AddAttribute(1, "RowsPerPage", 5);
            // A fresh list is handed to the table on each render.
            table.AddAttribute(2, "Items", expedienteDocumento.Archivos.ToList());
            table.AddAttribute(3, "Hover", true);
            table.AddAttribute(4, "SortLabel", "Sort By");
            table.AddAttribute(5, "Dense", true);
            table.AddAttribute(6, "Striped", true);
            table.AddAttribute(7, "Bordered", true);
            table.AddAttribute(8, "HeaderContent", (RenderFragment)(header =>
            {
                // Each sortable column gets its own region, so the helper's inner numbering cannot
                // clash between columns.
                AddColumnaOrdenable(header, 0, x => x.Archivo.NombreReal, "Nombre");
                AddColumnaOrdenable(header, 1, x => x.Archivo.Tamanio, "Tamaño");
                AddColumnaOrdenable(header, 2, x => x.Archivo.FechaCreacion, "Fecha Creación");
                header.OpenComponent<MudTh>(3);
                header.AddAttribute(4, "Style", "text-align:center");
                header.AddAttribute(5, "ChildContent", (RenderFragment)(th => th.AddContent(0, "Acciones")));
                header.CloseComponent();
            }));
            table.AddAttribute(9, "RowTemplate", (RenderFragment<ExpedienteArchivo>)(context => row =>
            {
                row.OpenComponent<MudTd>(0);
                row.AddAttribute(1, "DataLabel", "Nombre");
                row.AddAttribute(2, "ChildContent", (RenderFragment)(td => td.AddContent(0, context.Archivo.NombreReal)));
                row.CloseComponent();
                row.OpenComponent<MudTd>(3);
                row.AddAttribute(4, "DataLabel", "Descripción");
                row.AddAttribute(5, "ChildContent", (RenderFragment)(td =>
                {
                    // Converts bytes to megabytes: 1,572,864 / 1024 / 1024 = 1.5 shows as "1.5",
                    // and 524,288 bytes gives 0.5, shown as ".5" because "#" drops the leading
                    // zero.
                    td.AddContent(0, (context.Archivo.Tamanio.Value / 1024f / 1024f).ToString("#.###"));
                    td.AddContent(1, " MB");
                }));
                row.CloseComponent();
                row.OpenComponent<MudTd>(6);
                row.AddAttribute(7, "DataLabel", "Descripción");
                row.AddAttribute(8, "ChildContent", (RenderFragment)(td => td.AddContent(0, context.Archivo.FechaCreacion)));
                row.CloseComponent();
                row.OpenComponent<MudTd>(9);
                row.AddAttribute(10, "Style", "text-align:center");
                row.AddAttribute(11, "ChildContent", (RenderFragment)(td =>
                {
                    // Preview gets the allowed formats of the tab's document type; download and
                    // delete get only the row's file link.
                    AddAccion(td, 0, "Pre Visualizar", Color.Primary, IconoPrevisualizar,
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => Previsualizar(context, oDoc.DocumentoFormatosValidos)));
                    AddAccion(td, 1, "Descargar Archivo", Color.Success, IconoDescargar,
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => DownloadFile(context)));
                    AddAccion(td, 2, "Eliminar Archivo", Color.Error, IconoEliminar,
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteAsync(context)));
                }));
                row.CloseComponent();
            }));
            table.AddAttribute(10, "NoRecordsContent", (RenderFragment)(empty =>
            {
                empty.OpenComponent<MudText>(0);
                empty.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, "No se encontró información")));
                empty.CloseComponent();
            }));
            table.AddAttribute(11, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(0);
                // The pager lets the user switch between 5 and 10 rows, starting from the 5 set in
                // RowsPerPage.
                pager.AddAttribute(1, "PageSizeOptions", new int[] { 5, 10 });
                pager.CloseComponent();
            }));
            table.CloseComponent();
        };

        /// <summary>
        /// Adds one header cell with a MudTableSortLabel that sorts rows by sortBy. OpenRegion
        /// gives the inner frames their own sequence space, so the same 0 to 2 numbers can repeat
        /// in each call while the outer sequence tells the columns apart.
        /// </summary>
        private static void AddColumnaOrdenable(RenderTreeBuilder header, int sequence, Func<ExpedienteArchivo, object> sortBy, string titulo)
        {
            header.OpenRegion(sequence);
            header.OpenComponent<MudTh>(0);
            header.AddAttribute(1, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<ExpedienteArchivo>>(0);
                th.AddAttribute(1, "SortBy", sortBy);
                th.AddAttribute(2, "ChildContent", (RenderFragment)(label => label.AddContent(0, titulo)));
                th.CloseComponent();
            }));
            header.CloseComponent();
            header.CloseRegion();
        }

        /// <summary>
        /// Adds a small icon button wrapped in a tooltip, and uses the same region pattern so
        /// several calls in one cell can share the inner sequence numbers 0 to 4.
        /// </summary>
        private static void AddAccion(RenderTreeBuilder builder, int sequence, string texto, Color color, string icono, EventCallback<MouseEventArgs> onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTooltip>(0);
            builder.AddAttribute(1, "Text", texto);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(tooltip =>
            {
                tooltip.OpenComponent<MudIconButton>(0);
                tooltip.AddAttribute(1, "Color", color);
                tooltip.AddAttribute(2, "Size", Size.Small);
                tooltip.AddAttribute(3, "Icon", icono);
                tooltip.AddAttribute(4, "OnClick", onClick);
                tooltip.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }
        #endregion

        /// <summary>
        /// Requires a non-zero ReferenciaId and a non-zero ConfiguracionId, each with its own
        /// message.
        /// </summary>
        internal class ExpedienteFluentValidator : AbstractValidator<Expediente>
        {
            public ExpedienteFluentValidator()
            {
                RuleFor(x => x.ReferenciaId).NotEqual(0).WithMessage($"El campo referencia es requerido");
                RuleFor(x => x.ConfiguracionId).NotEqual(0).WithMessage($"El campo configuración es requerido");
            }
            /// <summary>
            /// Checks one property by name and returns its error messages, in the shape MudBlazor
            /// form fields take for validation. For example, a model with ReferenciaId 0 checked
            /// for "ReferenciaId" yields "El campo referencia es requerido", and a valid value
            /// yields an empty array.
            /// </summary>
            public Func<object, string, Task<IEnumerable<string>>> ValidateValue => async (model, propertyName) =>
            {
                var result = await ValidateAsync(ValidationContext<Expediente>.CreateWithOptions((Expediente)model, x => x.IncludeProperties(propertyName)));
                if (result.IsValid)
                    return Array.Empty<string>();
                return result.Errors.Select(e => e.ErrorMessage);
            };
        }

    }
}
