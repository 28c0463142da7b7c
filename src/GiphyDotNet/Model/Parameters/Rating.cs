/*
 * Lists serializable content rating levels, with None as zero and the default.
 */
using System;

namespace GiphyDotNet.Model.Parameters
{
    [Serializable]
    public enum Rating
    {
        None = 0,
        Y = 1,
        G = 2,
        Pg = 3,
        Pg13 = 4,
        R = 5
    }
}
