/*
 * Declares coroutine-style web requests that each return an IEnumerator to be stepped and report
 * their outcome through a Result callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GiphyDotNet.Model.Web;

namespace GiphyDotNet.Interfaces
{
    internal interface IWebManager
    {
        IEnumerator GetData(
            Uri uri,
            Action<Result> getDataResult);

        /// <summary>
        /// Sends post parameters together with the bytes of one named file.
        /// </summary>
        IEnumerator SetData(
            Uri uri,
            Dictionary<string, string> postParameters,
            string fileName,
            byte[] fBytes,
            Action<Result> setDataResult);
    }
}
