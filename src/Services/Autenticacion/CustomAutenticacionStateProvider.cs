/*
 * Declares a class whose only member is an empty parameterless constructor, so it holds no state
 * and does nothing.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Shared.Modelos;
using FileManager.Modelos.Catalogos;
using System.Net.Http.Json;
using Newtonsoft.Json;
using Sistemas.Modelos.ViewModels;

namespace FileManager.Componentes.Services.Autenticacion;

public class CustomAutenticacionStateProvider
{
    public CustomAutenticacionStateProvider()
    {
    }
}
