/*
 * Callback interface that receives a time value as a DateTime.
 */
using System;
using UnityEngine;

public interface IServerTime
{
    void receivedServerTime(DateTime theTime);
}
