/*
 * Describes a poolable object that exposes its GameObject and a settable pooled flag.
 */
using UnityEngine;

public interface IPool
{
	GameObject GO
    {
        get;
    }

    bool isPooled
    {
        get; set;
    }
}
