using UnityEngine;
using System;

/// <summary>
/// A struct, so each handler gets a copy; edits inside a handler never reach the caller.
/// </summary>
[System.Serializable]
public struct CollisionInfo
{
    public Vector3 position;
    public Vector3 normal;
    public Rigidbody2D incomingBody;
    public Collider2D incomingCollider;
    public int colliderLayer;
}

/// <summary>
/// The ICollisionHandler interface provides methods to be called when collision with an GrabbableObject occure.
/// </summary>
public interface ICollisionHandler
{
    void CollisionEnterOrStay(CollisionInfo collision);
    void CollisionExit(bool forceExit);
}
