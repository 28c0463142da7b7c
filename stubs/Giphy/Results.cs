// Stands in for the GiphyDotNet result models (fields named as in GIPHY's JSON).
namespace GiphyDotNet.Model.Results
{
    public class GiphyData
    {
        public string id;
        public string bitly_gif_url;
    }

    public class GiphyUploadResult
    {
        public GiphyData data;
    }

    public class GiphyIdResult
    {
        public GiphyData data;
    }
}
