/*
 * Declares one factory method that returns a System.Net.Http HttpClientHandler to its callers.
 */
using System.Net.Http;

namespace BrabeTia
{
    public interface IHTTPClientHandlerCreationService
    {
        HttpClientHandler GetInsecureHandler();
    }
}
