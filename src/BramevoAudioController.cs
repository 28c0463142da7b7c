/*
 * AudioController subclass that adds no members and keeps all base behaviour.
 */
using UnityEngine;

public class BramevoAudioController : AudioController
{

}
