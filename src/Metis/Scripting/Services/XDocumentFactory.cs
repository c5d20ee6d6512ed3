/*
 * An empty implementation of IXDocumentFactory, with no members of its own.
 */
namespace Metis.Scripting.Services
{
    public class XDocumentFactory : IXDocumentFactory
    {
    }
}
