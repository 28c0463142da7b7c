/*
 * Gives index-based texture access through a count and a lookup by index.
 */
using UnityEngine;

public interface ITextureIterator
{
    int TexturesCount();
    Texture2D GetTexture(int index);
}
