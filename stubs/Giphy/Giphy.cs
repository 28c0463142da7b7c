// Stands in for the GiphyDotNet Unity client: uploads are kept under the persistent data folder and looked up by id.
using System;
using System.Collections.Generic;
using System.IO;
using GiphyDotNet.Model.Results;
using UnityEngine;

namespace GiphyDotNet.Manager
{
    public class Giphy : MonoBehaviour
    {
        private static string Folder
        {
            get { return Path.Combine(Application.persistentDataPath, "giphy"); }
        }

        public void UploadGiff(string filePath, string username, IEnumerable<string> tags, string sourceUrl, Action<GiphyUploadResult> callback)
        {
            string id = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Folder);
            File.Copy(filePath, Path.Combine(Folder, id + ".gif"));
            Debug.Log("[Giphy] Uploaded " + filePath + " as " + id + " (source " + sourceUrl + ", tags " + string.Join(" ", tags) + ")");
            callback(new GiphyUploadResult { data = new GiphyData { id = id } });
        }

        public void GetGifById(string id, Action<GiphyIdResult> callback)
        {
            string path = Path.Combine(Folder, id + ".gif");
            Debug.Log("[Giphy] GetGifById " + id);
            // bitly_gif_url holds the local copy's file URI, not the short web link that GIPHY
            // returns.
            callback(File.Exists(path) ? new GiphyIdResult { data = new GiphyData { id = id, bitly_gif_url = new Uri(path).AbsoluteUri } } : null);
        }
    }
}
