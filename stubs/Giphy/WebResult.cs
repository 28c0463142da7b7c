// Stands in for GiphyDotNet.Model.Web.Result, the web response type src/GiphyDotNet/Interfaces/IWebManager.cs names.
namespace GiphyDotNet.Model.Web
{
    public class Result
    {
    }
}
