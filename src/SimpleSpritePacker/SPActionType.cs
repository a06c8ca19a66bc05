/*
 * Serializable choice between two actions: adding or removing a sprite.
 */
using System;

namespace SimpleSpritePacker
{
    [Serializable]
    public enum SPActionType
    {
        Sprite_Add,
        Sprite_Remove,
    }
}
