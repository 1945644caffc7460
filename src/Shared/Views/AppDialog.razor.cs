using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace FileManager.Componentes.Shared.Views;

/// <summary>
/// Confirmation dialog: ContentText asks, the button with ButtonText and Color closes with Ok, and
/// "Cancelar" cancels.
/// </summary>
public partial class AppDialog
{
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; } = default!;

    [Parameter]
    public string ContentText { get; set; } = string.Empty;

    [Parameter]
    public string ButtonText { get; set; } = string.Empty;

    [Parameter]
    public Color Color { get; set; }

    private void Submit() => MudDialog.Close(DialogResult.Ok(true));

    private void Cancel() => MudDialog.Cancel();
}
