/*
 * Lists the APIs a service is built against, stored as a byte.
 */
namespace FileManager.Componentes.Models
{
    public enum EnumAPI : byte
    {
        Organizacion,
        Sistemas,
        FileManager,
        InterfaceERP
    }
}
