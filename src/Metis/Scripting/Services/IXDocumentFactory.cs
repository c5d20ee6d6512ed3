/*
 * An empty interface that XDocumentFactory implements; it declares no members.
 */
namespace Metis.Scripting.Services
{
    public interface IXDocumentFactory
    {
    }
}
