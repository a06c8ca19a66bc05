/*
 * In Awake, destroys its own object at once if another object carrying this component already has
 * the same name.
 */
using System.Linq;
using UnityEngine;

public class SingleGameObjectWithName : MonoBehaviour
{
    private void Awake()
    {
        var objs = FindObjectsOfType<SingleGameObjectWithName>();
        var anotherInstanceWithSameNameAlreadyExists = objs.Any(s => s != this && s.gameObject.name == gameObject.name);
        if (anotherInstanceWithSameNameAlreadyExists)
        {
            DestroyImmediate(gameObject);
        }
    }
}
